using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CustomControls;

internal partial class CConvertDVDGrid
{
    private CheckBox m_pFitBtn;
    private ProgressBar m_pDiscSpaceBar;
    private TextBlock m_pDiscSpaceText;

    public unsafe CConvertDVDGrid(string pStrName) : base(pStrName)
    {
        // The engine reports back to this page through the message (ListDVDSources lists the sources to it).
        this.m_pMsg = Module1.NewBlock<CMessageDVDInfo>(this);
        this.m_bSourceSelChange = true;
        this.m_nCurSrcSel = -1;
        // Both disc pages share this class: the app's current task (offset 172, 0 DVD, 1 AVCHD)
        // tells which one is being made.
        this.m_bConvertDVDGrid = *(int*) ((byte*) Module1.AfxGetApp() + 172) == 0;
    }

    /// <summary>
    /// Loaded comes each time the page is shown: the controls, the device list and the profiles
    /// are set up the first time; the sources, destinations and output are brought up to date
    /// every time.
    /// </summary>
    protected unsafe void OnLoaded(object sender, RoutedEventArgs args)
    {
        if (this.m_pSourceComb == null)
        {
            this.m_pSourceText = (TextBlock) this.m_pGrid.FindName("Resource");
            this.m_pModeText = (TextBlock) this.m_pGrid.FindName("CloneMode");
            this.m_pTargetText = (TextBlock) this.m_pGrid.FindName("Destination1");
            this.m_pProfileText = (TextBlock) this.m_pGrid.FindName("Profile");
            this.m_pAddImageBtn = (Button) this.m_pGrid.FindName("ImageBtn");
            this.m_pAddSrcBtn = (Button) this.m_pGrid.FindName("BrowserBtn_Resource");
            this.m_pAddTarBtn = (Button) this.m_pGrid.FindName("TargetBtn");
            this.m_pResetBtn = (Button) this.m_pGrid.FindName("ResetBtn");
            this.m_pTreeListView = (TreeListView) this.m_pGrid.FindName("TitleTreeListView");
            this.m_pEntireDiscBtn = (RadioButton) this.m_pGrid.FindName("EntireDisc");
            this.m_pMainMovieBtn = (RadioButton) this.m_pGrid.FindName("MainMovie");
            this.m_pCustomizeBtn = (RadioButton) this.m_pGrid.FindName("Customize");
            this.m_pSourceComb = (ComboBox) this.m_pGrid.FindName("ResourceComboBox");
            this.m_pTargetComb = (ComboBox) this.m_pGrid.FindName("DestinationComboBox");
            this.m_pProfileComb = (ComboBox) this.m_pGrid.FindName("ProfileComboBox");
            this.m_pFitBtn = (CheckBox) this.m_pGrid.FindName("FitToOneDisc");
            this.m_pDiscSpaceBar = (ProgressBar) this.m_pGrid.FindName("DiscSpaceBar");
            this.m_pDiscSpaceText = (TextBlock) this.m_pGrid.FindName("DiscSpaceText");
            this.m_pDeviceListFrame = (Frame) this.m_pGrid.FindName("DeviceListFrame");
            this.ON_FRAME_CONTENTRENDER(this.m_pDeviceListFrame, new EventHandler(this.OnDeviceListFrameContentRender));
            this.ShowDeviceListGrid();
            this.m_pFitBtn.Content = this.LoadResString(1789);
            this.ON_TOGGLE_BTN_CLICK(this.m_pFitBtn, new RoutedEventHandler(this.OnFitToOneDisc));
            this.m_pTreeListView.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(this.OnTitleSelected);
            // The profiles are the data manager's list; an item's id is its position there.
            int nCount = (int) Module1.GetProfileCount(*(int*) ((IntPtr) Module1.GetMainDataMgr() + 8) + 28);
            for (int index = 0; index < nCount; ++index)
                AddComboItem(this.m_pProfileComb, Module1.GetProfileName(Module1.GetProfile(*(int*) ((IntPtr) Module1.GetMainDataMgr() + 8) + 24, index)), index);
            this.m_pProfileComb.SelectedIndex = Module1.GetProfileId() < nCount ? Module1.GetProfileId() : 0;
            uint nScope = Module1.GetDVDScope(Module1.GetMainDataMgr());
            this.m_pEntireDiscBtn.IsChecked = nScope == 1150U;
            this.m_pMainMovieBtn.IsChecked = nScope == 1151U;
            this.m_pCustomizeBtn.IsChecked = nScope == 1152U;
        }
        this.UpdateAllInfo(1);
    }

    private static void AddComboItem(ComboBox pComb, string strText, int nId)
    {
        ComboBoxItem comboBoxItem = new ComboBoxItem();
        comboBoxItem.Content = strText;
        comboBoxItem.DataContext = nId;
        pComb.Items.Add(comboBoxItem);
    }

    /// <summary>The engine lists each source (ListDVDSources) through the message: its text and id.</summary>
    public void AddSourceItem(string strText, int nId)
    {
        AddComboItem(this.m_pSourceComb, strText, nId);
    }

    /// <summary>Browse source: the engine opens the picked folder as the hard disk source (24).</summary>
    public unsafe void OnSourceBrowse(object sender, RoutedEventArgs args)
    {
        if (Module1.BrowseDVDFolder(Module1.GetMainDataMgr()) == 0)
            return;
        this.UpdateSourceCombox();
        this.SelectHDSource();
    }

    /// <summary>
    /// A user's choice opens the source in the engine; an index set in code (SelectSourceIndex) is
    /// the engine's open source already. The tree is filled once the listing that made the choice
    /// has ended (UpdateSourceCombox clears the fit flag after it).
    /// </summary>
    protected unsafe void OnSourceSelectionChanged(object sender, SelectionChangedEventArgs args)
    {
        if (this.m_pSourceComb.SelectedItem == null)
            return;
        if (this.m_bSourceSelChange)
            Module1.SelectDVDSource(Module1.GetMainDataMgr(), ((ComboBoxItem) this.m_pSourceComb.SelectedItem).DataContext.GetHashCode());
        this.m_nCurSrcSel = this.m_pSourceComb.SelectedIndex;
        this.Dispatcher.BeginInvoke(new Action(this.LoadTitleTree));
    }

    /// <summary>
    /// Fills the title tree from the engine's open source: the menu row first when the disc has
    /// menus, then a row per title; the scope then sets the rows, the fit and the space bar.
    /// </summary>
    private unsafe void LoadTitleTree()
    {
        CMainDataMgr* pMgr = Module1.GetMainDataMgr();
        this.m_pTreeListView.Items.Clear();
        this.m_bHasMenu = Module1.HasDVDMenu(pMgr);
        if (this.m_bHasMenu)
            this.AddTitleRow(this.LoadResString(1786), null, -1);
        int count = Module1.GetDVDTitleCount(pMgr);
        for (int index = 0; index < count; ++index)
        {
            string strName;
            long nSize;
            int nSeconds;
            Module1.GetDVDTitle(pMgr, index, out strName, out nSize, out nSeconds);
            this.AddTitleRow(string.Format(this.LoadResString(1785), index + 1, strName), TimeSpan.FromSeconds(nSeconds).ToString(), index);
        }
        this.m_bInitTreelist = true;
        this.UpdateTitleInfo();
    }

    /// <summary>
    /// The rows, the fit and the space bar follow the engine with its scope as it is
    /// (ScopeTypeChanged without SetDVDScope, which would start customize over).
    /// </summary>
    private void UpdateTitleInfo()
    {
        this.UpdateTreeListTitle();
        this.ResetFit2OneDisc();
        this.UpdateDiscSpaceBar();
    }

    /// <summary>A tree row; nTitle is the title's index, -1 for the menu row.</summary>
    private void AddTitleRow(string strContent, string strDuration, int nTitle)
    {
        ConvertDVDTreeListViewItemData data = new ConvertDVDTreeListViewItemData(this.m_pGrid);
        data.Content = strContent;
        data.Duration = strDuration;
        data.QualityLevel.Visibility = Visibility.Hidden;
        data.CheckedBtn.Tag = nTitle;
        data.CheckedBtn.Click += new RoutedEventHandler(this.OnTitleChecked);
        data.PropertyBtn.Tag = nTitle;
        data.PropertyBtn.Visibility = nTitle < 0 ? Visibility.Hidden : Visibility.Visible;
        data.PropertyBtn.Click += new RoutedEventHandler(this.OnTitleProperty);
        TreeListViewItem treeListViewItem = new TreeListViewItem();
        treeListViewItem.Header = data;
        treeListViewItem.Tag = nTitle;
        this.m_pTreeListView.Items.Add(treeListViewItem);
    }

    /// <summary>
    /// A row's check box: the menu row keeps or drops the menus, a title row is the user's choice
    /// (customize); the fit and the space follow.
    /// </summary>
    private unsafe void OnTitleChecked(object sender, RoutedEventArgs args)
    {
        CheckBox pBtn = (CheckBox) sender;
        if ((int) pBtn.Tag < 0)
        {
            Module1.KeepDVDMenu(Module1.GetMainDataMgr(), pBtn.IsChecked == true);
            Module1.ApplyDVDMenu(Module1.GetMainDataMgr());
        }
        else
            Module1.CheckDVDTitle(Module1.GetMainDataMgr(), (int) pBtn.Tag, pBtn.IsChecked == true);
        this.ResetFit2OneDisc();
        this.UpdateDiscSpaceBar();
    }

    /// <summary>A title's property button: its name, size, estimated duration and files.</summary>
    private unsafe void OnTitleProperty(object sender, RoutedEventArgs args)
    {
        string strName;
        long nSize;
        int nSeconds;
        string[] files = Module1.GetDVDTitle(Module1.GetMainDataMgr(), (int) ((Button) sender).Tag, out strName, out nSize, out nSeconds);
        MessageBox.Show(string.Format(this.LoadResString(1791), strName, nSize / (1024 * 1024), TimeSpan.FromSeconds(nSeconds), string.Join("\n", files)));
    }

    /// <summary>The title picked in the tree is the one the preview plays.</summary>
    private unsafe void OnTitleSelected(object sender, RoutedPropertyChangedEventArgs<object> args)
    {
        TreeListViewItem treeListViewItem = this.m_pTreeListView.SelectedItem as TreeListViewItem;
        if (treeListViewItem == null)
            return;
        this.m_nSetTitle = (int) treeListViewItem.Tag;
        Module1.PreviewDVDTitle(Module1.GetMainDataMgr(), this.m_nSetTitle);
    }

    protected unsafe void OnTargetSelectionChanged(object sender, SelectionChangedEventArgs args)
    {
        int nData;
        if (this.m_pTargetComb.SelectedItem == null)
            return;
        this.GetDestSelComboInfo(null, &nData);
        Module1.SetDVDTarget(Module1.GetMainDataMgr(), nData);
    }

    /// <summary>The chosen profile is the one the job uses (SetProfileId).</summary>
    protected void OnProfileSelectionChanged(object sender, SelectionChangedEventArgs args)
    {
        this.UpdateBurningType();
    }

    /// <summary>The image file AddDVDImage picked is opened as the source, as if in a virtual drive.</summary>
    public unsafe void LoadImageInVD()
    {
        Module1.MountDVDImage(Module1.GetMainDataMgr());
    }

    /// <summary>
    /// Lists the sources again (a job stopped, a disc came or went, the page is shown); with no
    /// source left the tree is emptied.
    /// </summary>
    public void RefreshSourceList()
    {
        this.UpdateSourceCombox();
        if (this.m_pSourceComb.SelectedIndex == -1)
            this.LoadTitleTree();
    }

    /// <summary>
    /// The device strip picked a device (nFlag 0), or the page is shown (1: the sources are listed
    /// again, which fills the tree again). The output mode follows the page's device: 0 DVD, 22
    /// AVCHD, 4 VCD, 6 DivX, 3 the files of a portable device; destinations, profile, rows, fit and
    /// space follow.
    /// </summary>
    public unsafe void UpdateAllInfo(int nFlag)
    {
        CDVDCopyApp* pApp = Module1.AfxGetApp();
        SubTask_Type eDevice = this.m_bConvertDVDGrid ? pApp->m_eSubTask_MakeISO : pApp->m_eSubTaskAVCHD2SingleLayer;
        *(int*) ((byte*) *(CBackupMgr**) Module1.GetMainDataMgr() + OutputModeOffset) = eDevice == SubTask_Type.DVD ? 0 : eDevice == SubTask_Type.AVCHD ? 22 : eDevice == SubTask_Type.VCD ? 4 : eDevice == SubTask_Type.DivX ? 6 : 3;
        this.UpdateDestCombox();
        this.UpdateBurningType();
        if (nFlag != 0)
            this.RefreshSourceList();
        else
            this.UpdateTitleInfo();
    }

    /// <summary>The destinations the engine holds, its current one selected.</summary>
    public unsafe void UpdateDestCombox()
    {
        int nSel;
        List<string> targets = Module1.GetDVDTargets(Module1.GetMainDataMgr(), out nSel);
        this.m_pTargetComb.Items.Clear();
        for (int index = 0; index < targets.Count; ++index)
            AddComboItem(this.m_pTargetComb, targets[index], index);
        this.m_pTargetComb.SelectedIndex = nSel;
    }

    /// <summary>The chosen titles' size in MB, by the plan PlanOutputSize makes (the formula of IsSrcLess).</summary>
    private unsafe int GetSourceMB()
    {
        Module1.PlanOutputSize(*(CBackupMgr**) Module1.GetMainDataMgr());
        int nDiscs = Module1.GetDiscCount(Module1.GetMainDataMgr());
        return Module1.GetDiscSize(Module1.GetMainDataMgr()) * (nDiscs - 1) + Module1.GetDiscUsedSize(Module1.GetMainDataMgr(), nDiscs);
    }

    /// <summary>The fit-to-one-disc flag in the current output mode's slot (see Fit2OneDisc).</summary>
    private unsafe int GetFit2OneDisc()
    {
        CBackupMgr* backupMgrPtr = *(CBackupMgr**) Module1.GetMainDataMgr();
        switch (*(int*) ((byte*) backupMgrPtr + OutputModeOffset))
        {
            case 0:
            case 22:
                return *(int*) ((byte*) backupMgrPtr + FitOneDiscOffset);
            case 3:
            case 4:
                return *(int*) ((byte*) backupMgrPtr + FitOneDiscOffsetMode4);
            case 6:
                return *(int*) ((byte*) backupMgrPtr + FitOneDiscOffsetMode6);
        }
        return 0;
    }

    /// <summary>The fit-to-one-disc box: its flag goes to the current output mode's slot.</summary>
    private void OnFitToOneDisc(object sender, RoutedEventArgs args)
    {
        this.Fit2OneDisc(this.m_pFitBtn.IsChecked == true ? 1 : 0);
        this.UpdateDiscSpaceBar();
    }

    /// <summary>
    /// The chosen titles' MB against the target size and the discs they fill (one when fitted);
    /// the fit box shows the stored flag and is offered when the source exceeds the target.
    /// </summary>
    public unsafe void UpdateDiscSpaceBar()
    {
        int nTarget = *(int*) ((byte*) *(CBackupMgr**) Module1.GetMainDataMgr() + TargetSizeOffset);
        int nFit = this.GetFit2OneDisc();
        int nSource = this.GetSourceMB();
        int nOutput = nFit != 0 ? Math.Min(nSource, nTarget) : nSource;
        this.m_pDiscSpaceBar.Maximum = nTarget;
        this.m_pDiscSpaceBar.Value = nOutput;
        this.m_pDiscSpaceText.Text = string.Format(this.LoadResString(1787), nOutput, nTarget, nFit != 0 ? 1 : Module1.GetDiscCount(Module1.GetMainDataMgr()));
        this.m_pFitBtn.IsEnabled = this.m_bEnableFitToOneBtn;
        this.m_pFitBtn.IsChecked = nFit != 0;
    }

    /// <summary>
    /// Fit to one disc is on: each checked row shows the quality kept, the share of the source the
    /// target size holds.
    /// </summary>
    public unsafe void UpdateQualityLevel()
    {
        int nTarget = *(int*) ((byte*) *(CBackupMgr**) Module1.GetMainDataMgr() + TargetSizeOffset);
        int nSource = this.GetSourceMB();
        string strLevel = (nSource > nTarget ? nTarget * 100 / nSource : 100) + "%";
        foreach (TreeListViewItem treeListViewItem in this.m_pTreeListView.Items)
        {
            ConvertDVDTreeListViewItemData data = (ConvertDVDTreeListViewItemData) treeListViewItem.Header;
            data.QualityLevel.Items.Clear();
            data.QualityLevel.Items.Add(strLevel);
            data.QualityLevel.SelectedIndex = 0;
            data.QualityLevel.Visibility = data.CheckedBtn.IsChecked == true ? Visibility.Visible : Visibility.Hidden;
        }
    }

    /// <summary>
    /// Starts the page's job (status bar start): the chosen titles' files are copied to the
    /// destination with this page's profile; true when it runs.
    /// </summary>
    public unsafe bool BeginBurn()
    {
        this.UpdateBurningType();
        if (Module1.StartDVDJob(Module1.GetMainDataMgr()) != 0)
            return true;
        MessageBox.Show(this.LoadResString(1788));
        return false;
    }

    /// <summary>Device events go to the data manager, which lists this page's sources again.</summary>
    public override unsafe int DeviceChange(uint nEventType, uint dwData)
    {
        Module1.NotifyDeviceChange(Module1.GetMainDataMgr(), nEventType, dwData);
        return 1;
    }
}
