using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

internal partial class CConvertFileGrid
{
    private TextBlock m_pRequireSpaceText;

    public unsafe CConvertFileGrid(string pStrName) : base(pStrName)
    {
        m_pDataForConvertFile = Module1.CDataForConvertFile_ctor();
        m_pMsg = Module1.CMessageInfo_ctor(OnEntryAdded);
        // The page starts in file mode: the list holds the files to convert.
        m_bFileNotFolder = true;
        SetInfoForGetMessage();
    }

    protected unsafe void OnLoaded(object sender, RoutedEventArgs args)
    {
        // Loaded comes again each time the page is shown; its controls are found and filled once.
        if (m_pListBoxView != null)
        {
            return;
        }
        m_pDeviceListFrame = (Frame)m_pGrid.FindName("DeviceListFrame");
        ON_FRAME_CONTENTRENDER(m_pDeviceListFrame, OnDeviceListFrameContentRender);
        ShowDeviceListGrid();
        m_pListBoxView = (ListBox)m_pGrid.FindName("AddedFilesListBox");
        m_pComboDest = (ComboBox)m_pGrid.FindName("DestinationComboBox");
        m_pComboProfile = (ComboBox)m_pGrid.FindName("ProfileComboBox");
        m_pSourceText = (TextBlock)m_pGrid.FindName("SourceText");
        m_pTargetText = (TextBlock)m_pGrid.FindName("TargetText");
        m_pProfileText = (TextBlock)m_pGrid.FindName("ProfileText");
        m_pRequireSpaceText = (TextBlock)m_pGrid.FindName("RequireSpaceText");
        m_pAddFile = (Button)m_pGrid.FindName("BrowserBtn_Resource");
        m_pMonitorFolder = (Button)m_pGrid.FindName("Monitor_Folder");
        m_pInternetCopy = (Button)m_pGrid.FindName("InternetCopy");
        m_pDel = (Button)m_pGrid.FindName("DeleteBtn");
        m_pDest = (Button)m_pGrid.FindName("BrowserBtn_Destination");
        m_pSourceText.Text = LoadResString(1707);
        m_pTargetText.Text = LoadResString(1708);
        m_pProfileText.Text = LoadResString(1709);
        m_pAddFile.Content = LoadResString(1810);
        m_pMonitorFolder.Content = LoadResString(1811);
        m_pInternetCopy.Content = LoadResString(1812);
        m_pDel.Content = LoadResString(1813);
        m_pDest.Content = LoadResString(1702);
        UpdateDestCombox();
        // The profiles are the data manager's, as SetDefSelProfile reads them; an item's
        // DataContext is the profile's position.
        int nProfileCount = (int)Module1.GetProfileCount(*(int*)((nint)Module1.GetMainDataMgr() + 8) + 28);
        for (int i = 0; i < nProfileCount; i++)
        {
            ComboBoxItem comboBoxItem = new ComboBoxItem();
            comboBoxItem.Content = Module1.GetProfileName(Module1.GetProfile(*(int*)((nint)Module1.GetMainDataMgr() + 8) + 24, i));
            comboBoxItem.DataContext = i;
            m_pComboProfile.Items.Add(comboBoxItem);
        }
        SelectProfileIndex(Module1.GetProfileId());
        UpdateRequireSpace();
    }

    /// <summary>
    /// The engine reports each entry added to the native list (kind 0 a file, 1 a video of an
    /// added folder, 2 a web address); the list shows it at the same position.
    /// </summary>
    private void OnEntryAdded(string strPath, int nKind)
    {
        StackPanel stackPanel = new StackPanel();
        stackPanel.Orientation = Orientation.Horizontal;
        if (nKind != 0)
        {
            Image image = (nKind == 1) ? GenerateFolderImg() : GenerateInternetImg();
            image.Height = 16;
            stackPanel.Children.Add(image);
        }
        stackPanel.Children.Add(new TextBlock { Text = strPath });
        m_pListBoxView.Items.Add(new ListBoxItem { Content = stackPanel });
        UpdateRequireSpace();
    }

    protected unsafe void OnAddFile(object sender, RoutedEventArgs args)
    {
        OpenFileDialog openFileDialog = new OpenFileDialog();
        openFileDialog.Multiselect = true;
        openFileDialog.Filter = LoadResString(1815) + "|" + Module1.ConvertFileVideoPatterns + "|" + LoadResString(1816) + "|*.*";
        if (openFileDialog.ShowDialog() == true)
        {
            Module1.AddConvertFiles(m_pDataForConvertFile, openFileDialog.FileNames);
        }
    }

    /// <summary>Dropped files are added the way OnAddFile adds them.</summary>
    protected unsafe void OnDrop(object sender, DragEventArgs args)
    {
        string[] files = (string[])args.Data.GetData(DataFormats.FileDrop);
        if (files != null)
        {
            Module1.AddConvertFiles(m_pDataForConvertFile, files);
        }
    }

    /// <summary>
    /// Asks for the web address of a video; it is listed with its size from the server and
    /// downloaded into the destination when the job runs.
    /// </summary>
    protected unsafe void OnInternetCopy(object sender, RoutedEventArgs args)
    {
        TextBox textBox = new TextBox();
        Button button = new Button { Content = "OK", IsDefault = true };
        StackPanel stackPanel = new StackPanel { Margin = new Thickness(8) };
        stackPanel.Children.Add(new TextBlock { Text = LoadResString(1817) });
        stackPanel.Children.Add(textBox);
        stackPanel.Children.Add(button);
        Window window = new Window { Title = LoadResString(1812), Content = stackPanel, Width = 420, SizeToContent = SizeToContent.Height, Owner = Application.Current.MainWindow };
        button.Click += (s, e) => window.DialogResult = true;
        if (window.ShowDialog() != true)
        {
            return;
        }
        // An address that does not answer (or a path that does not exist) is not listed; the
        // user is told why.
        try
        {
            Module1.AddConvertFiles(m_pDataForConvertFile, new[] { textBox.Text });
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message);
        }
    }

    protected unsafe void OnOpenDestFolder(object sender, RoutedEventArgs args)
    {
        string strFolder = Module1.BrowseFolder(LoadResString(1819));
        if (strFolder != null)
        {
            Module1.SetConvertFileTarget(m_pDataForConvertFile, strFolder);
            UpdateDestCombox();
        }
    }

    /// <summary>The preview plays the entry just selected.</summary>
    protected unsafe void OnListBoxSelectionChanged(object sender, SelectionChangedEventArgs args)
    {
        // Items leaving the selection (also while they are deleted) start nothing.
        if (args.AddedItems.Count == 0)
        {
            return;
        }
        // Video type 1: a file plays and seeks as a stream (VC-1), not as a DVD (0).
        Module1.SetCurrentVideo(Module1.GetConvertFile(m_pDataForConvertFile, m_pListBoxView.Items.IndexOf(args.AddedItems[0])), 1);
        CGridMgr.mainGrid.PreviewGrid.SetPlayBtnEnableOrNot(true);
        CGridMgr.mainGrid.PreviewGrid.OnPlayFile();
    }

    protected unsafe void OnDestionSelectionChanged(object sender, SelectionChangedEventArgs args)
    {
        // The combo is emptied while it is refilled; nothing is chosen then.
        if (m_pComboDest.SelectedIndex != -1)
        {
            Module1.SetConvertFileTarget(m_pDataForConvertFile, (string)((ComboBoxItem)m_pComboDest.SelectedItem).Content);
        }
    }

    /// <summary>Fills the destinations (DataContext: position) and selects the current one.</summary>
    public unsafe void UpdateDestCombox()
    {
        int nTarget;
        List<string> targets = Module1.GetConvertFileTargets(m_pDataForConvertFile, out nTarget);
        m_pComboDest.Items.Clear();
        for (int i = 0; i < targets.Count; i++)
        {
            m_pComboDest.Items.Add(new ComboBoxItem { Content = targets[i], DataContext = i });
        }
        SelectDestIndex(nTarget);
    }

    /// <summary>The sum of the listed files' sizes, in MB.</summary>
    public unsafe void UpdateRequireSpace()
    {
        m_pRequireSpaceText.Text = string.Format(LoadResString(1814), Module1.GetConvertFilesSize(m_pDataForConvertFile) / 1048576.0);
    }

    /// <summary>
    /// Starts the page's job (status bar start): the listed entries are converted into the chosen
    /// destination's folder of the profile this page shows; true when it runs.
    /// </summary>
    public unsafe bool BeginBurn()
    {
        ComboBoxItem profile = (ComboBoxItem)m_pComboProfile.SelectedItem;
        StopPlay();
        return Module1.ConvertFiles(m_pDataForConvertFile, (profile == null) ? null : (string)profile.Content);
    }
}
