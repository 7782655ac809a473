internal partial class CConvertFileGrid : CTaskBaseGrid
{
    /// <summary>
    /// Native convert-file data that this grid owns; ReleaseNativeData destroys it and sets the
    /// field to null, so releasing a second time does nothing.
    /// </summary>
    public unsafe CDataForConvertFile* m_pDataForConvertFile;

    private unsafe CMessageInfo* m_pMsg;

    private unsafe _ThumbInfo* m_pThumbInfo;

    private int m_FolderIndex;

    private System.Windows.Controls.Image m_pFolderBackImg;

    private bool m_bFileNotFolder;

    /// <summary>
    /// Holds the selected list indices for RemoveConvertFiles. GetSelectionArray rebuilds it before
    /// each delete, and ReleaseNativeData frees it.
    /// </summary>
    private unsafe int* m_pSelectedArray;

    private int m_nData;

    protected System.Windows.Controls.ListBox m_pListBoxView;

    protected System.Windows.Controls.ComboBox m_pComboDest;

    protected System.Windows.Controls.ComboBox m_pComboProfile;

    protected System.Windows.Controls.TextBlock m_pSourceText;

    protected System.Windows.Controls.TextBlock m_pTargetText;

    protected System.Windows.Controls.TextBlock m_pProfileText;

    protected System.Windows.Controls.Button m_pMonitorFolder;

    protected System.Windows.Controls.Button m_pAddFile;

    protected System.Windows.Controls.Button m_pInternetCopy;

    protected System.Windows.Controls.Button m_pDel;

    protected System.Windows.Controls.Button m_pDest;

    /// <summary>
    /// Frees each native object this grid owns and nulls its pointer afterwards, so a repeated
    /// call, or a call after a partial release, skips what is already gone. Dispose(true) calls it.
    /// </summary>
    private unsafe void ReleaseNativeData()
    {
        if (m_pDataForConvertFile != null)
        {
            CDataForConvertFile* ptr;
            if ((ptr = m_pDataForConvertFile) != null)
            {
                Module1.CDataForConvertFile_delDtor(ptr, 1u);
            }
            m_pDataForConvertFile = null;
        }
        if (m_pMsg != null)
        {
            CMessageInfo* ptr2;
            if ((ptr2 = m_pMsg) != null)
            {
                Module1.CMessageInfo_delDtor(ptr2, 1u);
            }
            m_pMsg = null;
        }
        if (m_pSelectedArray != null)
        {
            Module1.delete_array(m_pSelectedArray);
            m_pSelectedArray = null;
        }
    }

    public void SelectDestIndex(int nId)
    {
        m_pComboDest.SelectedIndex = nId;
    }

    public int GetDestComboNums()
    {
        return m_pComboDest.Items.Count;
    }

    public void SelectProfileIndex(int nId)
    {
        m_pComboProfile.SelectedIndex = nId;
    }

    public int GetProfileComboNums()
    {
        return m_pComboProfile.Items.Count;
    }

    /// <summary>
    /// Marks the chosen profile as selected and every other profile as unselected in the native
    /// manager. The selected combo item's DataContext hash code is compared with each profile's
    /// loop index, so that hash code serves as the profile index. Nothing changes when no item is
    /// chosen.
    /// </summary>
    public unsafe void SetDefSelProfile()
    {
        if (m_pComboProfile == null)
        {
            return;
        }
        System.Windows.Controls.ComboBoxItem comboBoxItem = null;
        if (m_pComboProfile.SelectedIndex != -1 && m_pComboProfile.SelectedItem != null)
        {
            comboBoxItem = (System.Windows.Controls.ComboBoxItem)m_pComboProfile.SelectedItem;
            int hashCode = comboBoxItem.DataContext.GetHashCode();
            // The profile count is read from the main data manager on each call; GetProfile then
            // fetches the profiles by index from 0 to count - 1, and null entries are skipped.
            int nProfileCount = (int)Module1.GetProfileCount(*(int*)((nint)Module1.GetMainDataMgr() + 8) + 28);
            CIMCProfile* pProfile = null;
            int i = 0;
            while (i < nProfileCount)
            {
                pProfile = Module1.GetProfile(*(int*)((nint)Module1.GetMainDataMgr() + 8) + 24, i);
                if (pProfile != null)
                {
                    if (hashCode == i)
                    {
                        Module1.SelectProfile(pProfile, true);
                    }
                    else
                    {
                        Module1.SelectProfile(pProfile, false);
                    }
                }
                i++;
            }
        }
    }

    /// <summary>
    /// Both combo boxes must exist before anything is refreshed, but only the destination combo is
    /// rebuilt here.
    /// </summary>
    public void UpdateAllInfo()
    {
        if (m_pComboProfile == null || m_pComboDest == null)
        {
            return;
        }
        UpdateDestCombox();
    }

    /// <summary>
    /// Either pointer may be null to skip that output. A non-null pData needs a selected
    /// destination item, because SelectedItem is cast and its DataContext is read without a check.
    /// </summary>
    public unsafe void GetDestSelComboInfo(int* pIndex, int* pData)
    {
        System.Windows.Controls.ComboBoxItem comboBoxItem = null;
        if (pIndex != null)
        {
            *pIndex = m_pComboDest.SelectedIndex;
        }
        if (pData != null)
        {
            comboBoxItem = (System.Windows.Controls.ComboBoxItem)m_pComboDest.SelectedItem;
            *pData = comboBoxItem.DataContext.GetHashCode();
        }
    }

    public unsafe void StopBurn()
    {
        Module1.StopJob(Module1.GetMainDataMgr());
    }

    /// <summary>
    /// When nothing is selected, -1/false/-1 are written through all three pointers without null
    /// checks, so bFileNotFolder and folderIndex must always be valid. Only index is checked, and
    /// only on the selected path.
    /// </summary>
    public unsafe void GetSelectedItemInfo(int* index, bool* bFileNotFolder, int* folderIndex)
    {
        if (m_pListBoxView == null || m_pListBoxView.SelectedIndex == -1)
        {
            *folderIndex = -1;
            *bFileNotFolder = false;
            *index = -1;
            return;
        }
        *bFileNotFolder = m_bFileNotFolder;
        // The bool is tested through its byte value; folder index -1 means the grid is showing
        // files, otherwise the current folder index is reported.
        if (*(sbyte*)bFileNotFolder != 0)
        {
            *folderIndex = -1;
        }
        else
        {
            *folderIndex = m_FolderIndex;
        }
        if (index != null)
        {
            *index = m_pListBoxView.SelectedIndex;
        }
    }

    public unsafe void SetInfoForGetMessage()
    {
        Module1.SetConvertFileMessage(m_pDataForConvertFile, (IMessageDefine*)m_pMsg);
    }

    /// <summary>
    /// In file mode any selection counts. In folder mode, index 0 is excluded as well as -1, so
    /// only entries from index 1 upward report true.
    /// </summary>
    public bool IsAnyFileSelected()
    {
        bool result;
        if (m_pListBoxView == null)
        {
            result = false;
        }
        else if (m_bFileNotFolder)
        {
            if (m_pListBoxView.SelectedIndex != -1)
            {
                result = true;
            }
            else
            {
                result = false;
            }
        }
        else if (m_pListBoxView.SelectedIndex == 0 || m_pListBoxView.SelectedIndex == -1)
        {
            result = false;
        }
        else
        {
            result = true;
        }
        return result;
    }

    public int GetProfileId()
    {
        System.Windows.Controls.ComboBoxItem comboBoxItem = null;
        comboBoxItem = (System.Windows.Controls.ComboBoxItem)m_pComboProfile.SelectedItem;
        int hashCode = comboBoxItem.DataContext.GetHashCode();
        return hashCode;
    }

    /// <summary>
    /// pId is written only in folder mode and is left untouched when true is returned.
    /// </summary>
    public unsafe bool NowBeFileOrNot(int* pId)
    {
        bool result;
        if (m_bFileNotFolder)
        {
            result = true;
        }
        else
        {
            *pId = m_FolderIndex;
            result = false;
        }
        return result;
    }

    public void SelectAnotherFile(int nId)
    {
        if (m_pListBoxView == null)
        {
            return;
        }
        m_pListBoxView.SelectedIndex = nId;
    }

    /// <summary>
    /// Native sizes are recomputed first so that UpdateRequireSpace works from the new values.
    /// </summary>
    public unsafe void UpdateSpaceInfo()
    {
        Module1.UpdateConvertFileSizes(Module1.GetMainDataMgr());
        UpdateRequireSpace();
    }

    public unsafe void DeleteDownloadFile(int nId)
    {
        // FindConvertFile maps nId to a list position, and the same position is used for both the
        // list box and the native data.
        int nPos = Module1.FindConvertFile(m_pDataForConvertFile, nId);
        // The list box row is removed only in file mode, but the native entry at the same position
        // is removed in both modes.
        if (m_bFileNotFolder)
        {
            m_pListBoxView.Items.RemoveAt(nPos);
        }
        Module1.RemoveConvertFile(m_pDataForConvertFile, nPos);
    }

    /// <summary>
    /// Builds the native array of selected indices that is passed to RemoveConvertFiles; any earlier
    /// array is freed first.
    /// </summary>
    private unsafe void GetSelectionArray(int nCount)
    {
        if (m_pSelectedArray != null)
        {
            Module1.delete_array(m_pSelectedArray);
            m_pSelectedArray = null;
        }
        uint nValue = (uint)nCount;
        // Requests 4 bytes per index (3 items give 12 bytes). Counts above 1073741823 request
        // uint.MaxValue instead, so nValue * 4 can't wrap around to a small size.
        uint nSize = (nValue <= 1073741823) ? (nValue * 4) : uint.MaxValue;
        m_pSelectedArray = (int*)Module1.new_array(nSize);
        int* pSlot = m_pSelectedArray;
        int nItemCount = m_pListBoxView.Items.Count;
        int nFound = 0;
        int nIndex = nItemCount - 1;
        while (true)
        {
            // The loop ends when nCount selected items have been found or every index down to 0
            // has been checked, whichever comes first.
            if (nIndex >= 0)
            {
                System.Windows.Controls.ListBoxItem itemAt = (System.Windows.Controls.ListBoxItem)m_pListBoxView.Items.GetItemAt(nIndex);
                if (itemAt.IsSelected)
                {
                    *pSlot = nIndex;
                    nFound++;
                    if (nFound == nCount)
                    {
                        break;
                    }
                    pSlot++;
                }
            }
            else
            {
                break;
            }
            nIndex--;
        }
    }

    /// <summary>
    /// Removes the last selected item until none remain. Each removal from Items also drops the
    /// item from SelectedItems, which shrinks the count that the loop tests.
    /// </summary>
    private void DeleteSelectedItems(int nCount)
    {
        System.Collections.IList selectedItems = m_pListBoxView.SelectedItems;
        while (selectedItems.Count > 0)
        {
            m_pListBoxView.Items.Remove(selectedItems[selectedItems.Count - 1]);
        }
    }

    /// <summary>
    /// Builds a new Image on each call from an absolute file URI made from xamlPath; new Uri throws
    /// if the combined string is not an absolute URI.
    /// </summary>
    private System.Windows.Controls.Image GenerateFolderImg()
    {
        System.Windows.Controls.Image image = new System.Windows.Controls.Image();
        image.Stretch = System.Windows.Media.Stretch.Uniform;
        string uriString = WPFHelper.WPFHelperSetting.xamlPath + "Images\\Folder.png";
        System.Uri uriResource = new System.Uri(uriString);
        System.Windows.Media.Imaging.BitmapImage source = new System.Windows.Media.Imaging.BitmapImage(uriResource);
        image.Source = source;
        return image;
    }

    private System.Windows.Controls.Image GenerateInternetImg()
    {
        System.Windows.Controls.Image image = new System.Windows.Controls.Image();
        image.Stretch = System.Windows.Media.Stretch.Uniform;
        string uriString = WPFHelper.WPFHelperSetting.xamlPath + "Images\\eThumbnail.bmp";
        System.Uri uriResource = new System.Uri(uriString);
        System.Windows.Media.Imaging.BitmapImage source = new System.Windows.Media.Imaging.BitmapImage(uriResource);
        image.Source = source;
        return image;
    }

    /// <summary>
    /// Playback is stopped only if the main grid has a preview grid.
    /// </summary>
    private void StopPlay()
    {
        if (CGridMgr.mainGrid.PreviewGrid != null)
        {
            CGridMgr.mainGrid.PreviewGrid.OnStopPlayFile();
        }
    }

    protected override bool PrepareResource()
    {
        AddMergedResource(CGridMgr.resources[5]);
        AddMergedResource(CGridMgr.resources[1]);
        AddMergedResource(CGridMgr.resources[0]);
        AddMergedResource(CGridMgr.resources[8]);
        AddMergedResource(CGridMgr.resources[4]);
        AddMergedResource(CGridMgr.resources[3]);
        AddMergedResource(CGridMgr.resources[11]);
        AddMergedResource(CGridMgr.resources[10]);
        AddMergedResource(CGridMgr.resources[13]);
        AddMergedResource(CGridMgr.resources[14]);
        return true;
    }

    /// <summary>
    /// Handlers are bound by element name. Drag-over and drop take the element itself, so it is
    /// looked up with FindName.
    /// </summary>
    protected override bool PrepareEventHanlder()
    {
        ON_BTN_CLICK("BrowserBtn_Resource", OnAddFile);
        ON_BTN_CLICK("DeleteBtn", OnDeleteFile);
        ON_BTN_CLICK("Monitor_Folder", OnAddFolder);
        ON_BTN_CLICK("InternetCopy", OnInternetCopy);
        ON_BTN_CLICK("BrowserBtn_Destination", OnOpenDestFolder);
        ON_LBUTTONDOWN("AddedFilesListBox", OnLButtonDown);
        ON_LBUTTONUP("AddedFilesListBox", OnLButtonUp);
        ON_DRAG_OVER((System.Windows.UIElement)m_pGrid.FindName("AddedFilesListBox"), OnDragOver);
        ON_DROP((System.Windows.UIElement)m_pGrid.FindName("AddedFilesListBox"), OnDrop);
        ON_KEYDOWN("AddedFilesListBox", OnKeyDown);
        ON_SELECTION_CHANGED("AddedFilesListBox", OnListBoxSelectionChanged);
        ON_SELECTION_CHANGED("DestinationComboBox", OnDestionSelectionChanged);
        ON_SELECTION_CHANGED("ProfileComboBox", OnProfileSelectionChanged);
        ON_LOADED(OnLoaded);
        return true;
    }

    protected void OnDeviceListFrameContentRender(object sender, System.EventArgs args)
    {
        FillRectangleWithVisualBrush("DeviceReflection", "FrameReflectionBrush", m_pDeviceListFrame);
    }

    /// <summary>
    /// Works only in file mode; playback is stopped and the preview play button disabled before the
    /// native folder add starts.
    /// </summary>
    protected unsafe void OnAddFolder(object sender, System.Windows.RoutedEventArgs args)
    {
        if (!m_bFileNotFolder)
        {
            return;
        }
        StopPlay();
        CGridMgr.mainGrid.PreviewGrid.m_pPlayBtn.IsEnabled = false;
        Module1.AddConvertFolder(m_pDataForConvertFile, (IMessageDefine*)m_pMsg);
    }

    /// <summary>
    /// Deletion needs file mode and at least one selection. The index array must be built before
    /// the rows are removed, and the native removal runs afterwards using that array; the required
    /// space is then recomputed.
    /// </summary>
    protected unsafe void OnDeleteFile(object sender, System.Windows.RoutedEventArgs args)
    {
        if (!m_bFileNotFolder)
        {
            return;
        }
        int count = m_pListBoxView.SelectedItems.Count;
        if (count > 0)
        {
            StopPlay();
            GetSelectionArray(count);
            DeleteSelectedItems(count);
            Module1.RemoveConvertFiles(m_pDataForConvertFile, count, m_pSelectedArray);
            UpdateRequireSpace();
        }
    }

    protected void OnLButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs args)
    {
        // The type is compared exactly, so a press on anything other than a plain ListBoxItem,
        // including padding or a child element, clears the selection.
        if (!(args.Source.GetType() == typeof(System.Windows.Controls.ListBoxItem)))
        {
            m_pListBoxView.SelectedIndex = -1;
        }
    }

    protected void OnLButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs args)
    {
    }

    /// <summary>
    /// Pressing Delete in file mode follows the same steps in the same order as OnDeleteFile.
    /// </summary>
    protected unsafe void OnKeyDown(object sender, System.Windows.Input.KeyEventArgs args)
    {
        if (args.Key == System.Windows.Input.Key.Delete && m_bFileNotFolder)
        {
            int count = m_pListBoxView.SelectedItems.Count;
            if (count > 0)
            {
                StopPlay();
                GetSelectionArray(count);
                DeleteSelectedItems(count);
                Module1.RemoveConvertFiles(m_pDataForConvertFile, count, m_pSelectedArray);
                UpdateRequireSpace();
            }
        }
    }

    protected unsafe void OnProfileSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs args)
    {
        System.Windows.Controls.ComboBoxItem comboBoxItem = null;
        // The selected item's DataContext hash code is passed as the profile id, and the file
        // sizes and space info are then refreshed.
        if (m_pComboProfile.SelectedIndex != -1)
        {
            comboBoxItem = (System.Windows.Controls.ComboBoxItem)m_pComboProfile.SelectedItem;
            int hashCode = comboBoxItem.DataContext.GetHashCode();
            Module1.SetProfileId(Module1.GetMainDataMgr(), hashCode, true);
            UpdateSpaceInfo();
        }
    }

    /// <summary>
    /// Dropping is accepted (as a copy) only in file mode.
    /// </summary>
    protected void OnDragOver(object sender, System.Windows.DragEventArgs args)
    {
        if (m_bFileNotFolder)
        {
            args.Effects = System.Windows.DragDropEffects.Copy;
        }
        else
        {
            args.Effects = System.Windows.DragDropEffects.None;
        }
    }

    /// <summary>
    /// Disposes any previous grid and builds a fresh one on every call, so the null check after the
    /// reset is always true.
    /// </summary>
    public override void ShowDeviceSelectedGrid()
    {
        m_pDeviceSelectedGrid?.Dispose();
        m_pDeviceSelectedGrid = null;
        if (m_pDeviceSelectedGrid == null)
        {
            m_pDeviceSelectedGrid = new CDeviceSelectedGrid("DeviceSelectedGrid");
        }
        SetFrameContent(m_pDeviceListFrame, m_pDeviceSelectedGrid);
    }

    public override void ShowDeviceListGrid()
    {
        m_pDeviceListGrid?.Dispose();
        m_pDeviceListGrid = null;
        if (m_pDeviceListGrid == null)
        {
            m_pDeviceListGrid = new CDeviceListGrid("DeviceListGrid");
        }
        SetFrameContent(m_pDeviceListFrame, m_pDeviceListGrid);
    }

    public override unsafe void ScheduleBeginBurn()
    {
        // The schedule flag is cleared before the running-job check.
        Module1.SetSchedule(Module1.GetMainDataMgr(), false);
        // The status bar schedules the burn only when IsJobRunning returns 0.
        if (Module1.IsJobRunning(Module1.GetMainDataMgr()) == 0)
        {
            CGridMgr.mainGrid.StatusBarGrid.Scheduleburn();
        }
    }

    public void EnableAddTarBtn(int flag)
    {
        if (m_pDest != null)
        {
            bool isEnabled;
            // Any nonzero flag enables the button; 0 disables it.
            if (flag != 0)
            {
                isEnabled = true;
            }
            else
            {
                isEnabled = false;
            }
            m_pDest.IsEnabled = isEnabled;
        }
    }

    /// <summary>
    /// Native data is released only on the disposing path; the finally block makes sure the base
    /// class is disposed even if the release throws.
    /// </summary>
    protected override void Dispose(bool bDisposing)
    {
        if (bDisposing)
        {
            try
            {
                ReleaseNativeData();
            }
            finally
            {
                base.Dispose(true);
            }
        }
        else
        {
            base.Dispose(false);
        }
    }
}
