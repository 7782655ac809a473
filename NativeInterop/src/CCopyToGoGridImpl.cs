using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

internal partial class CCopyToGoGrid
{
    /// <summary>The preview's source type of a video file: 1, a stream as VC-1 is (0 is a DVD).</summary>
    private const int VideoTypeFile = 1;

    public unsafe CCopyToGoGrid(string pStrName) : base(pStrName)
    {
        m_CopyToGoList = Module1.CCopyToGoList_ctor();
        m_pPSPMgr = Module1.CPSPMgr_ctor();
        m_pITunesDBMgr = Module1.CITunesDBMgr_ctor();
        m_bRuning = false;
        // iPod first, as the device strip starts.
        m_nFilterType = 0;
        m_nCurPlayIndex = -1;
        // Found here: a device change, the start button or the navigator may reach the page
        // before its first Loaded.
        m_pListView = (ListView)m_pGrid.FindName("CopyToGoListView");
        m_pcmbTarget = (ComboBox)m_pGrid.FindName("TargetComboBox");
    }

    /// <summary>Runs each time the page enters the task frame: devices and list are read again.</summary>
    protected void OnLoaded(object sender, RoutedEventArgs args)
    {
        if (m_pDeviceListFrame == null)
        {
            m_pDeviceListFrame = (Frame)m_pGrid.FindName("DeviceListFrame");
            ON_FRAME_CONTENTRENDER(m_pDeviceListFrame, OnDeviceListFrameContentRender);
            ON_SELECTION_CHANGED("TargetComboBox", delegate { UpdateDiscSpaceBar(); });
            // Columns 1..5 (name, type, duration, size, path) take strings 1830..1834.
            GridViewColumnCollection columns = ((GridView)m_pListView.View).Columns;
            for (int i = 1; i < columns.Count; i++)
            {
                columns[i].Header = LoadResString(1829 + i);
            }
            ON_BLOCK_TEXT("TargetText", LoadResString(1835));
            ((Button)m_pGrid.FindName("DeleteBtn")).Content = LoadResString(1836);
        }
        ShowDeviceListGrid();
        m_pcmbTarget.Items.Clear();
        foreach (string strDevice in Module1.GetCopyToGoDevices())
        {
            AddDevice(strDevice);
        }
        FillListView();
    }

    /// <summary>
    /// Shows the native list's videos of the kinds the filter's device takes; the others are
    /// unchecked so they are neither counted nor copied.
    /// </summary>
    private unsafe void FillListView()
    {
        void* pMgr = (m_nFilterType == 1) ? (void*)m_pPSPMgr : m_pITunesDBMgr;
        SetItemNames();
        m_pListView.Items.Clear();
        m_nCurPlayIndex = -1;
        foreach (CCopyToGoItem item in Module1.GetCopyToGoItems(m_CopyToGoList))
        {
            if (!Module1.IsDeviceFile(pMgr, item.m_strPath))
            {
                Module1.CheckCopyToGoItem(m_CopyToGoList, item.m_nId, 0);
                continue;
            }
            CheckBox checkBox = new CheckBox();
            checkBox.Style = (Style)m_pGrid.TryFindResource("CheckBoxStyle1");
            checkBox.DataContext = item.m_nId;
            checkBox.IsChecked = item.m_bChecked;
            checkBox.Checked += OnListViewItemChecked;
            checkBox.Unchecked += OnListViewItemChecked;
            CustomControls.EditBox editBox = new CustomControls.EditBox();
            editBox.Text = item.m_strName;
            m_pListView.Items.Add(new CTG_ListViewItem(checkBox, editBox, item.m_strName,
                Path.GetExtension(item.m_strPath).TrimStart('.').ToUpperInvariant(), item.m_strDuration,
                (item.m_nSize / 1048576.0).ToString("0.0") + " MB", item.m_strPath, item.m_nId));
        }
        Module1.UpdateCopyToGoCheckedSize(m_CopyToGoList);
        UpdateDiscSpaceBar();
    }

    /// <summary>The names typed in the rows become the native list's, so a rebuild or a copy keeps them.</summary>
    private unsafe void SetItemNames()
    {
        foreach (CTG_ListViewItem item in m_pListView.Items)
        {
            Module1.SetCopyToGoName(m_CopyToGoList, item.ItemData, item.editBox.Text);
        }
    }

    /// <summary>The list, the targets and the delete button take no input while a copy runs.</summary>
    private void EnableList(bool bEnable)
    {
        m_pListView.IsEnabled = bEnable;
        m_pcmbTarget.IsEnabled = bEnable;
        ((Button)m_pGrid.FindName("DeleteBtn")).IsEnabled = bEnable && m_pListView.SelectedItem != null;
    }

    protected unsafe void OnBtnDeleteItem(object sender, RoutedEventArgs args)
    {
        CTG_ListViewItem item = (CTG_ListViewItem)m_pListView.SelectedItem;
        if (item == null)
        {
            return;
        }
        int nIndex = m_pListView.SelectedIndex;
        if (nIndex < m_nCurPlayIndex)
        {
            m_nCurPlayIndex--;
        }
        else if (nIndex == m_nCurPlayIndex)
        {
            m_nCurPlayIndex = -1;
        }
        m_pListView.Items.Remove(item);
        Module1.DeleteCopyToGoItem(m_CopyToGoList, item.ItemData);
        Module1.UpdateCopyToGoCheckedSize(m_CopyToGoList);
        UpdateDiscSpaceBar();
    }

    /// <summary>
    /// While the copy runs the space bar follows the target's free space; when it ends the page
    /// takes input again.
    /// </summary>
    protected void OnDispatcherTimer(object sender, EventArgs args)
    {
        m_bRuning = CStubJob.IsRunning;
        UpdateDiscSpaceBar();
        if (!m_bRuning)
        {
            KillTimer(m_pDispatcherTimer);
            EnableList(true);
        }
    }

    protected void OnListViewItemSelectionChanged(object sender, SelectionChangedEventArgs args)
    {
        EnableList(!m_bRuning);
    }

    /// <summary>The preview plays the double-clicked video.</summary>
    protected void OnLbDblClick(object sender, System.Windows.Input.MouseButtonEventArgs args)
    {
        CTG_ListViewItem item = (CTG_ListViewItem)m_pListView.SelectedItem;
        if (item == null)
        {
            return;
        }
        m_nCurPlayIndex = m_pListView.SelectedIndex;
        Module1.SetCurrentVideo(item.Path, VideoTypeFile);
        CGridMgr.mainGrid.PreviewGrid.OnPlayFile();
    }

    /// <summary>0 iPod, 1 PSP: the list shows only the videos that device takes.</summary>
    public void FilterType(int nType)
    {
        m_nFilterType = nType;
        FillListView();
    }

    public unsafe void DeleteNativeData()
    {
        KillTimer(m_pDispatcherTimer);
        Module1.delete(m_CopyToGoList);
        Module1.delete(m_pPSPMgr);
        Module1.delete(m_pITunesDBMgr);
        m_CopyToGoList = null;
        m_pPSPMgr = null;
        m_pITunesDBMgr = null;
    }

    public void AddDevice(string strLabel)
    {
        ComboBoxItem item = new ComboBoxItem();
        item.Content = strLabel;
        item.DataContext = m_pcmbTarget.Items.Count;
        m_pcmbTarget.Items.Add(item);
        if (m_pcmbTarget.SelectedIndex < 0)
        {
            m_pcmbTarget.SelectedIndex = 0;
        }
    }

    public void DeleteDevice(string strLabel)
    {
        foreach (ComboBoxItem item in m_pcmbTarget.Items)
        {
            if ((string)item.Content == strLabel)
            {
                m_pcmbTarget.Items.Remove(item);
                break;
            }
        }
        if (m_pcmbTarget.SelectedIndex < 0 && m_pcmbTarget.Items.Count > 0)
        {
            m_pcmbTarget.SelectedIndex = 0;
        }
    }

    /// <summary>The checked videos' total (as UpdateCopyToGoCheckedSize computed it) against the target's free space.</summary>
    public unsafe void UpdateDiscSpaceBar()
    {
        ComboBoxItem target = (ComboBoxItem)m_pcmbTarget.SelectedItem;
        DriveInfo drive = (target == null) ? null : new DriveInfo(Path.GetPathRoot(Path.GetFullPath((string)target.Content)));
        // A drive with no medium or one just pulled (its removal not yet reported) has no space.
        long nFree = (drive == null || !drive.IsReady) ? 0 : drive.AvailableFreeSpace;
        long nSize = Module1.GetCopyToGoCheckedSize(m_CopyToGoList);
        ProgressBar spaceBar = (ProgressBar)m_pGrid.FindName("DiscSpaceBar");
        spaceBar.Maximum = nFree;
        spaceBar.Value = nSize;
        ON_BLOCK_TEXT("DiscSpaceText", string.Format(LoadResString(1837), nSize >> 20, nFree >> 20));
    }

    /// <summary>
    /// Starts the page's job (status bar start): the checked videos are copied, under the names
    /// in their edit boxes, to the chosen device; true when it runs.
    /// </summary>
    public unsafe bool BeginCopy()
    {
        ComboBoxItem target = (ComboBoxItem)m_pcmbTarget.SelectedItem;
        SetItemNames();
        m_bRuning = target != null && Module1.StartCopyToGo(m_CopyToGoList, (string)target.Content);
        if (!m_bRuning)
        {
            MessageBox.Show(LoadResString(1838));
            return false;
        }
        EnableList(false);
        SetTimer(m_pDispatcherTimer, 500);
        return true;
    }

    public unsafe void StopCopy()
    {
        Module1.StopJob(Module1.GetMainDataMgr());
    }
}
