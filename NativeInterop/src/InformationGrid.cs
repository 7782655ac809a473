/*
 * Shows an information panel about the current task and the video the preview is playing.
 * PrepareResource merges the style resources and caches the named text blocks and the back button
 * from the template. UpdateSourceInfo later fills those blocks with localized labels and with
 * values taken from Module1 and the shell. The back button asks the main grid to hide this panel,
 * and the end of the fade-out calls the main grid's DelayShowPreviewGrid. CreateInfoTextBlock can
 * add styled lines to the title or info stack panels.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WPFHelper;

class InformationGrid : CGridWrapper
{
    unsafe public InformationGrid(string pStrName)
        : base(pStrName, Module1.AfxGetResourceHandle())
    {
    }

    protected override bool PrepareResource()
    {
        AddMergedResource(CGridMgr.resources[5]);
        AddMergedResource(CGridMgr.resources[1]);
        AddMergedResource(CGridMgr.resources[7]);
        AddMergedResource(CGridMgr.resources[0]);

        // Lookups run only when the template has loaded; a name that is absent leaves its field
        // null.
        if (m_pGrid != null)
        {
            m_pInformation = (TextBlock)m_pGrid.FindName("Information");
            if (m_pInformation != null)
                m_pInformation.Text = LoadResString(1290);

            m_pTaskTitle = (TextBlock)m_pGrid.FindName("TaskTitle");
            m_pSourceType = (TextBlock)m_pGrid.FindName("SourceType");
            m_pDiscName = (TextBlock)m_pGrid.FindName("DiscName");
            m_pTVSystem = (TextBlock)m_pGrid.FindName("TVSystem");
            m_pDuration = (TextBlock)m_pGrid.FindName("Duration");
            m_pCurrentProject = (TextBlock)m_pGrid.FindName("CurrentProject");
            m_pSourceTypeInfo = (TextBlock)m_pGrid.FindName("SourceTypeInfo");
            m_pDiscNameInfo = (TextBlock)m_pGrid.FindName("DiscNameInfo");
            m_pTVSystemInfo = (TextBlock)m_pGrid.FindName("TVSystemInfo");
            m_pDurationInfo = (TextBlock)m_pGrid.FindName("DurationInfo");
            m_pCurrentProjectInfo = (TextBlock)m_pGrid.FindName("CurrentProjectInfo");

            m_pBackBtn = (Button)m_pGrid.FindName("BackToPreview");

        }
        return true;
    }

    protected override bool PrepareEventHanlder()
    {
        ON_BTN_CLICK("BackToPreview", OnBackToPreview);

        return true;
    }



    /// <summary>
    /// Only a fade-out gets a completion callback, so the preview is requested after the panel is
    /// hidden and not after it is shown.
    /// </summary>
    public void OpacityShow(bool show, Duration duration, double from, double to)
    {
        if (show)
            base.OpacityShow(show, duration, from, to, null);
        else
            base.OpacityShow(show, duration, from, to, OnOpacityShowComplete);
    }

    public void EnableBackBtn(int bEnable)
    {
        if (m_pBackBtn != null)
        {
            // Any nonzero value enables the button, for example 1 or -1; 0 disables it.
            m_pBackBtn.IsEnabled = (0 != bEnable);
        }
    }

    protected void OnOpacityShowComplete(object sender, EventArgs args)
    {
        CGridMgr.mainGrid.DelayShowPreviewGrid();
    }

    protected void OnBackToPreview(object sender, RoutedEventArgs args)
    {
        CGridMgr.mainGrid.ShowInformationGrid(false);
    }


    /// <summary>
    /// Builds a wrapped, ellipsis-trimmed 9 pt Tahoma line. Titles go to TitlePanel in the default
    /// colour, and other lines go to InfoPanel with the ContentText brush. If the target panel is
    /// missing, the block is dropped.
    /// </summary>
    private void CreateInfoTextBlock(string str, bool title)
    {
        TextBlock pTextBlock = null;
        StackPanel pSP;

        pSP = null;

        pTextBlock = new TextBlock();
        pTextBlock.HorizontalAlignment = HorizontalAlignment.Stretch;
        pTextBlock.VerticalAlignment = VerticalAlignment.Stretch;
        pTextBlock.TextWrapping = TextWrapping.Wrap;
        pTextBlock.TextTrimming = TextTrimming.CharacterEllipsis;
        pTextBlock.FontFamily = new FontFamily("Tahoma");
        pTextBlock.FontSize = 9;
        pTextBlock.Text = str;

        if (title)
        {
            StackPanel pSPTitle = (StackPanel)m_pGrid.FindName("TitlePanel");
            if (pSPTitle == null)
                return;

            pSPTitle.Children.Add(pTextBlock);
        }
        else
        {

            pSP = (StackPanel)m_pGrid.FindName("InfoPanel");
            if (pSP == null)
                return;
            SolidColorBrush pBrush = (SolidColorBrush)CGridMgr.resources[0]["ContentText"];

            pTextBlock.Foreground = pBrush;
            pSP.Children.Add(pTextBlock);


        }
    }

    /// <summary>
    /// The current task, and what the preview plays: its type, name, folder, TV system and length
    /// ("-" while it plays nothing or the shell does not know).
    /// </summary>
    public void UpdateSourceInfo()
    {
        int nType;
        // A null or empty path means nothing is playing, and nType is then not read.
        string strVideo = Module1.GetCurrentVideo(out nType);
        bool bVideo = !string.IsNullOrEmpty(strVideo);
        // nType picks the source label: 0 is DVD, 1 is AVCHD and 2 is the localized string 1752,
        // so it has to stay within 0 to 2.
        string[] pTypes = { "DVD", "AVCHD", LoadResString(1752) };

        // The cached blocks are written without null checks, so PrepareResource must have found
        // them first. Task titles are consecutive resource strings starting at 1727, offset by the
        // task type value; for example, value 3 gives string 1730.
        m_pTaskTitle.Text = LoadResString(1727 + (int)CGridMgr.mainGrid.TaskTurntableGrid.CurrentTaskType());
        m_pSourceType.Text = LoadResString(1749);
        m_pSourceTypeInfo.Text = bVideo ? pTypes[nType] : "-";
        m_pDiscName.Text = LoadResString(1750);
        // For a path such as C:\Movies\clip.m2ts, the disc name shows clip.m2ts and the project
        // shows C:\Movies.
        m_pDiscNameInfo.Text = bVideo ? System.IO.Path.GetFileName(strVideo) : "-";
        m_pCurrentProject.Text = LoadResString(1751);
        m_pCurrentProjectInfo.Text = bVideo ? System.IO.Path.GetDirectoryName(strVideo) : "-";
        // The TV system follows the frame height the shell reads: 576 lines PAL, 480 NTSC.
        object objHeight = bVideo ? Module1.GetShellProperty(strVideo, "System.Video.FrameHeight") : null;
        m_pTVSystem.Text = LoadResString(1753);
        // Any other height, or no value from the shell, shows "-"; a height of 720, for example,
        // gives "-".
        m_pTVSystemInfo.Text = (objHeight == null) ? "-" : (System.Convert.ToInt32(objHeight) == 576) ? "PAL" : (System.Convert.ToInt32(objHeight) == 480) ? "NTSC" : "-";
        m_pDuration.Text = LoadResString(1754);
        // The duration text is shown exactly as Module1 returns it, with no formatting here.
        m_pDurationInfo.Text = bVideo ? Module1.GetVideoDuration(strVideo) : "-";
    }

    /// <summary>
    /// Overload that looks the text up by resource id.
    /// </summary>
    private void CreateInfoTextBlock(int nID, bool title)
    {
        CreateInfoTextBlock(LoadResString(nID), title);
    }

    private TextBlock m_pInformation;
    private TextBlock m_pTaskTitle;
    private TextBlock m_pSourceType;
    private TextBlock m_pDiscName;
    private TextBlock m_pTVSystem;
    private TextBlock m_pDuration;
    private TextBlock m_pCurrentProject;
    private TextBlock m_pSourceTypeInfo;
    private TextBlock m_pDiscNameInfo;
    private TextBlock m_pTVSystemInfo;
    private TextBlock m_pDurationInfo;
    private TextBlock m_pCurrentProjectInfo;
    private Button m_pBackBtn;
}
