internal partial class CCopyToGoGrid : CTaskBaseGrid
{
    private System.Windows.Controls.ListView m_pListView;

    private System.Windows.Controls.ComboBox m_pcmbTarget;

    /// <summary>
    /// Native copy-to-go list that is updated through CheckCopyToGoItem and
    /// UpdateCopyToGoCheckedSize.
    /// </summary>
    private unsafe CCopyToGoList* m_CopyToGoList;

    private unsafe CPSPMgr* m_pPSPMgr;

    private unsafe CITunesDBMgr* m_pITunesDBMgr;

    private bool m_bRuning;

    private int m_nDeviceType;

    private int m_nFilterType;

    private int m_nCurPlayIndex;

    /// <summary>
    /// Timer created in PrepareEventHanlder just before ON_DISPATCHERTIMER binds OnDispatcherTimer
    /// to it.
    /// </summary>
    private System.Windows.Threading.DispatcherTimer m_pDispatcherTimer;

    protected override bool PrepareResource()
    {
        AddMergedResource(CGridMgr.resources[5]);
        AddMergedResource(CGridMgr.resources[1]);
        AddMergedResource(CGridMgr.resources[0]);
        AddMergedResource(CGridMgr.resources[8]);
        AddMergedResource(CGridMgr.resources[4]);
        AddMergedResource(CGridMgr.resources[3]);
        AddMergedResource(CGridMgr.resources[13]);
        AddMergedResource(CGridMgr.resources[14]);
        AddMergedResource(CGridMgr.resources[11]);
        AddMergedResource(CGridMgr.resources[2]);
        return true;
    }

    protected override bool PrepareEventHanlder()
    {
        ON_LOADED(OnLoaded);
        ON_BTN_CLICK("DeleteBtn", OnBtnDeleteItem);
        m_pDispatcherTimer = new System.Windows.Threading.DispatcherTimer();
        ON_DISPATCHERTIMER(m_pDispatcherTimer, OnDispatcherTimer);
        ON_SELECTION_CHANGED("CopyToGoListView", OnListViewItemSelectionChanged);
        ON_LBUTTONDBLCLK("CopyToGoListView", OnLbDblClick);
        return true;
    }

    protected void OnDeviceListFrameContentRender(object sender, System.EventArgs args)
    {
        FillRectangleWithVisualBrush("DeviceReflection", "FrameReflectionBrush", m_pDeviceListFrame);
    }

    protected unsafe void OnListViewItemChecked(object sender, System.Windows.RoutedEventArgs e)
    {
        System.Windows.Controls.CheckBox checkBox = null;
        checkBox = (System.Windows.Controls.CheckBox)sender;
        // The checkbox's DataContext hash code is used as the item id in the native list.
        int hashCode = checkBox.DataContext.GetHashCode();
        System.Nullable<bool> isChecked = checkBox.IsChecked;
        int nChecked;
        // Only an explicit true counts as checked; false and null (indeterminate) both pass 0.
        if (isChecked == true)
        {
            nChecked = 1;
        }
        else
        {
            nChecked = 0;
        }
        Module1.CheckCopyToGoItem(m_CopyToGoList, hashCode, nChecked);
        // After the check state changes, UpdateCopyToGoCheckedSize runs and the space bar is redrawn.
        Module1.UpdateCopyToGoCheckedSize(m_CopyToGoList);
        UpdateDiscSpaceBar();
    }

    protected int UpdateControlsStatus()
    {
        return 0;
    }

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

    /// <summary>
    /// Every event reaches the native manager first. 32768 and 32772 are the Windows device-arrival
    /// and removal-complete codes, and device type 2 is a volume header; only volumes with flags 0
    /// (neither media nor network) add or remove a device by their disc label. The method always
    /// returns 1.
    /// </summary>
    public override unsafe int DeviceChange(uint nEventType, uint dwData)
    {
        Module1.NotifyDeviceChange(Module1.GetMainDataMgr(), nEventType, dwData);
        if (nEventType == 32768)
        {
            _DEV_BROADCAST_HDR* pHdr = (_DEV_BROADCAST_HDR*)dwData;
            if (pHdr->dbch_devicetype == 2)
            {
                _DEV_BROADCAST_VOLUME* pVolume = (_DEV_BROADCAST_VOLUME*)pHdr;
                if (pVolume->dbcv_flags == 0)
                {
                    AddDevice(Module1.GetDiscLabel((uint)pVolume->dbcv_unitmask));
                }
            }
        }
        else if (nEventType == 32772)
        {
            _DEV_BROADCAST_HDR* pHdr = (_DEV_BROADCAST_HDR*)dwData;
            if (pHdr->dbch_devicetype == 2)
            {
                _DEV_BROADCAST_VOLUME* pVolume = (_DEV_BROADCAST_VOLUME*)pHdr;
                if (pVolume->dbcv_flags == 0)
                {
                    DeleteDevice(Module1.GetDiscLabel((uint)pVolume->dbcv_unitmask));
                }
            }
        }
        return 1;
    }

    /// <summary>
    /// Adds one menu entry for each list item, in list order, with ids starting at 1, so item 0
    /// gets id 1 and item 2 gets id 3.
    /// </summary>
    public unsafe void GetNavigatorMenu(CMenu* pMenu)
    {
        System.Windows.Controls.ItemCollection items = m_pListView.Items;
        string text = null;
        int num = 1;
        int num2 = 0;
        int count = items.Count;
        while (num2 < count)
        {
            CTG_ListViewItem cTG_ListViewItem = (CTG_ListViewItem)items[num2];
            text = cTG_ListViewItem.Path;
            uint nItem = (uint)num;
            Module1.AppendMenu(pMenu, 0u, nItem, String2string(text));
            num++;
            num2++;
        }
    }

    public unsafe void GetNavigatorIndex(int* pIndex)
    {
        *pIndex = m_nCurPlayIndex;
    }

    /// <summary>
    /// nIndex must be within the list's item range; the item is cast to CTG_ListViewItem and its
    /// Path is copied into strPath.
    /// </summary>
    public unsafe void GetVideoPath(int nIndex, NativeInterop.CStringA* strPath)
    {
        CTG_ListViewItem cTG_ListViewItem = null;
        System.Windows.Controls.ItemCollection items = m_pListView.Items;
        cTG_ListViewItem = (CTG_ListViewItem)items[nIndex];
        string text = cTG_ListViewItem.Path;
        Module1.CStringA_operator_assign(strPath, String2string(text));
    }

    public void SetHightLights(int index)
    {
        m_pListView.SelectedIndex = index;
    }

    public int IsRunning()
    {
        return m_bRuning ? 1 : 0;
    }

    /// <summary>
    /// DeleteNativeData runs only on the disposing path; the finally block makes sure base disposal
    /// happens even if it throws.
    /// </summary>
    protected override void Dispose(bool bDisposing)
    {
        if (bDisposing)
        {
            try
            {
                DeleteNativeData();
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
