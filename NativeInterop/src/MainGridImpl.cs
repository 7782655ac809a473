using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using WPFHelper;

internal partial class CMainGrid
{
    /// <summary>
    /// Finds the task frame and the language items, names the menu in the language of the string
    /// table, and places the turntable, the status bar and the preview in the main layout.
    /// </summary>
    private void InitWPFControls()
    {
        string[] pMenuNames = { "MainMenu", "SubMenu_Language", "SubMenu_Help", "Sub2Menu_Help", "Sub2Menu_Upgrade",
                                "Sub2Menu_Activate", "Sub2Menu_Register", "Sub2Menu_About", "SubMenu_Exit" };
        int[] pMenuIDs = { 1720, 1721, 1716, 1716, 1722, 1723, 1724, 1725, 1726 };

        m_pTaskFrame = (StackPanel)m_pGrid.FindName("TaskFrame");
        m_pEnglishMenuItem = (MenuItem)m_pGrid.FindName("Sub2Menu_English");
        m_pJapaneseMenuItem = (MenuItem)m_pGrid.FindName("Sub2Menu_Japanese");
        m_pGermanMenuItem = (MenuItem)m_pGrid.FindName("Sub2Menu_German");
        m_pFrenchMenuItem = (MenuItem)m_pGrid.FindName("Sub2Menu_French");
        m_pSpanishMenuItem = (MenuItem)m_pGrid.FindName("Sub2Menu_Spanish");
        m_pTChineseMenuItem = (MenuItem)m_pGrid.FindName("Sub2Menu_TChinese");
        for (int i = 0; i < pMenuNames.Length; i++)
        {
            ((MenuItem)m_pGrid.FindName(pMenuNames[i])).Header = LoadResString(pMenuIDs[i]);
        }
        // The string table of the saved language is the one loaded at the start.
        CheckLanguageMenuItem(CStubSettings.Get("Language", "English"));
        LoadImageA("PruductLogoImage", "Images\\DVDCopyLogoU.png");

        m_pTaskTurntableGrid = new CTaskTurntableGrid("TaskTurntableGrid");
        ((Border)m_pGrid.FindName("TurntablePanel")).Child = m_pTaskTurntableGrid;
        m_pStatusBarGrid = new CStausBarGrid("StatusBarGrid");
        ((Border)m_pGrid.FindName("StatusBarPanel")).Child = m_pStatusBarGrid;
        // Hidden until the frame has rendered it; OnPreviewAndInfoFrameContentRender fades it in.
        m_pPreviewGrid = new CPreviewGrid("PreviewGrid");
        m_pPreviewGrid.Visibility = Visibility.Hidden;
        SetFrameContent("PreviewAndInfoFrame", m_pPreviewGrid);
    }

    /// <summary>
    /// Shows the turntable's top task, convert DVD, set up as the turntable's OnConvertDVD does,
    /// and joins the window's closing to CanCancel and DoSomethingBeforeCloseWnd.
    /// </summary>
    protected unsafe void OnLoaded(object sender, RoutedEventArgs args)
    {
        *(int*)((byte*)CGlobalService.GetInstance().GetMainDataMgr() + 408) = 1;
        *(int*)((byte*)CGlobalService.GetInstance().AfxGetApp() + 172) = (int)Task_Type.Task_ConvertDVD;
        SwitchToConvertDVD();
        Window.GetWindow(this).Closing += OnWindowClosing;
    }

    /// <summary>
    /// A running job keeps the window open (the user is told to cancel it first); otherwise the
    /// task's last work is done before the window closes.
    /// </summary>
    private void OnWindowClosing(object sender, CancelEventArgs args)
    {
        if (CanCancel() == 0)
        {
            args.Cancel = true;
            MessageBox.Show(LoadResString(1733));
            return;
        }
        DoSomethingBeforeCloseWnd();
    }

    protected void OnHelp(object sender, RoutedEventArgs args)
    {
        Module1.ShowHelp();
    }

    /// <summary>
    /// The pane just put into the preview frame (preview or information) becomes visible and
    /// fades in.
    /// </summary>
    protected void OnPreviewAndInfoFrameContentRender(object sender, EventArgs args)
    {
        CGridWrapper pPane = (CGridWrapper)((Frame)sender).Content;
        pPane.Visibility = Visibility.Visible;
        pPane.OpacityShow(true, new Duration(TimeSpan.FromSeconds(0.5)), 0, 1, null);
    }

    protected void OnEnglish(object sender, RoutedEventArgs args)
    {
        SelectLanguage("English");
    }

    protected void OnJapanese(object sender, RoutedEventArgs args)
    {
        SelectLanguage("Japanese");
    }

    protected void OnGerman(object sender, RoutedEventArgs args)
    {
        SelectLanguage("German");
    }

    protected void OnFrench(object sender, RoutedEventArgs args)
    {
        SelectLanguage("French");
    }

    protected void OnSpanish(object sender, RoutedEventArgs args)
    {
        SelectLanguage("Spanish");
    }

    protected void OnTChinese(object sender, RoutedEventArgs args)
    {
        SelectLanguage("TChinese");
    }

    /// <summary>
    /// Checks the language's item and saves the choice; the start loads that language's string
    /// table, so the next start speaks it.
    /// </summary>
    private void SelectLanguage(string strLanguage)
    {
        CheckLanguageMenuItem(strLanguage);
        CStubSettings.Set("Language", strLanguage);
        MessageBox.Show(LoadResString(1732));
    }

    /// <summary>Checks the item named Sub2Menu_LANGUAGE and unchecks the others.</summary>
    private void CheckLanguageMenuItem(string strLanguage)
    {
        MenuItem[] pItems = { m_pEnglishMenuItem, m_pJapaneseMenuItem, m_pGermanMenuItem,
                              m_pFrenchMenuItem, m_pSpanishMenuItem, m_pTChineseMenuItem };
        foreach (MenuItem pItem in pItems)
        {
            pItem.IsChecked = pItem.Name == "Sub2Menu_" + strLanguage;
        }
    }

    protected void OnAboutDlg(object sender, RoutedEventArgs args)
    {
        MessageBox.Show(LoadResString(1734), LoadResString(1725));
    }

    /// <summary>Releasing the pressed logo brings back its hover image.</summary>
    protected void OnMouseUpLogoBtn(object sender, System.Windows.Input.MouseButtonEventArgs args)
    {
        LoadImageA("PruductLogoImage", "Images\\DVDCopyLogoH.png");
    }

    public void SwitchToConvertAVCHD()
    {
        if (m_pConvertAVCHDGrid == null)
        {
            m_pConvertAVCHDGrid = new ConvertAVCHDGrid("ConvertDVDGrid");
            m_pConvertAVCHDGrid.Visibility = Visibility.Hidden;
        }
        SwitchToTask(m_pConvertAVCHDGrid, false, 7);
    }

    /// <summary>Files can be cut, so the video-cut sliders show; a file has no disc menu.</summary>
    public void SwitchToConvertFile()
    {
        if (m_pConvertFileGrid == null)
        {
            m_pConvertFileGrid = new CConvertFileGrid("ConvertFileGrid");
            m_pConvertFileGrid.Visibility = Visibility.Hidden;
        }
        SwitchToTask(m_pConvertFileGrid, true, 3);
    }

    public void SwitchToCopyToGo()
    {
        if (m_pCopyToGoGrid == null)
        {
            m_pCopyToGoGrid = new CCopyToGoGrid("CopyToGoGrid");
            m_pCopyToGoGrid.Visibility = Visibility.Hidden;
        }
        SwitchToTask(m_pCopyToGoGrid, false, 7);
    }

    /// <summary>
    /// What SwitchToConvertDVD does, for the given page: the previous page fades out (the frame
    /// takes the new one in DelaySwitchToXXX), the status bar shows the start button, and the
    /// preview comes back with the video cut and the controls (nState, see UpdateUIState) the page
    /// uses.
    /// </summary>
    private void SwitchToTask(CTaskBaseGrid pTaskGrid, bool bVideoCut, int nState)
    {
        m_pPreviousTaskGrid = m_pCurrentTaskGrid;
        m_pCurrentTaskGrid = pTaskGrid;

        if (m_pPreviousTaskGrid != null)
        {
            m_pPreviousTaskGrid.AnimationShow(false, TaskTurntableGrid.AnimationDuration);
        }
        else
        {
            DelaySwitchToXXX();
        }

        if (StatusBarGrid != null)
        {
            StatusBarGrid.SwitchStatusBar((int)STATUSBAR_TYPE.SB_TYPE_NONE, null, false);
        }

        if (m_pPreviewGrid != null)
        {
            ShowInformationGrid(false);
            m_pPreviewGrid.Visibility = Visibility.Visible;
            m_pPreviewGrid.UpdateUIState(false, bVideoCut, bVideoCut, nState);
        }
    }
}
