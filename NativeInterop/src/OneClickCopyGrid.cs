/*
 * Drives the one-click copy sub-task, which writes either to a target drive or to an image path
 * chosen by two radio buttons. The choice goes through EnableControls, which switches which
 * controls are usable. Init fills the source, target, write-method and speed lists, then selects
 * record-to-device. Device arrival and removal notices go on to the main data manager and refresh
 * the write speeds. EraseTarget starts a native erase and then a dispatcher timer. EnableOtherUI
 * locks or unlocks the rest of the window and sets m_bCanExit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using NativeInterop;
using WPFHelper;

#region OneClickCopyGrid

internal partial class OneClickCopyGrid : CGridWrapper
{
    #region "Local Variable"

    /// <summary>
    /// Native burn manager whose drive manager supplies the source and target drives and performs
    /// erasing.
    /// </summary>
    private unsafe CBurnManager* m_pBurnMgr;

    private ComboBox m_pcmbSource;

    private ComboBox m_pcmbTarget;

    private ComboBox m_pcmbWriteMethod;

    private ComboBox m_pcmbWriteSpeed;

    private RadioButton m_pradRecordToDevice;

    private RadioButton m_pradRecordToHD;

    private RepeatButton m_prbtnUp;

    private RepeatButton m_prbtnDown;

    private Button m_pbtnBrowserHD;

    private TextBox m_ptbCopyNumber;

    private TextBox m_ptbImagePath;

    private CheckBox m_pchkFinalizeDisc;

    private DispatcherTimer m_pDispatcherTimer;

    /// <summary>
    /// Both timers feed the same OnDispatcherTimer handler; EraseTarget starts this one.
    /// </summary>
    private DispatcherTimer m_pDispatcherTimerErase;

    private unsafe COleDateTime* m_pStartTime;

    private int m_nBurnMethod;

    private int m_nImageType;

    private int m_nCopies;

    private int m_bIsSrcDVD;

    private bool m_bCanExit;

    private bool m_bRuning;

    /// <summary>
    /// Native ANSI string with the image path; CheckSourceImage reads it and ReleaseMembers frees
    /// it.
    /// </summary>
    private unsafe CStringA* m_pstrImagePath;

    #endregion

    #region ReleaseMembers

    /// <summary>
    /// Frees the image path and the start time; the burn manager belongs to the disc utility page.
    /// </summary>
    private unsafe void ReleaseMembers()
    {
        if (m_pstrImagePath != null)
        {
            // Set to null after freeing, so a second call skips it.
            Module1.CStringA_delDtor(m_pstrImagePath, 1u);
            m_pstrImagePath = null;
        }
        if (m_pStartTime != null)
        {
            Module1.delete(m_pStartTime);
            m_pStartTime = null;
        }
    }
    #endregion

    #region PrepareResource

    protected override bool PrepareResource()
    {
        AddMergedResource(CGridMgr.resources[5]);
        AddMergedResource(CGridMgr.resources[1]);
        AddMergedResource(CGridMgr.resources[0]);
        AddMergedResource(CGridMgr.resources[8]);
        AddMergedResource(CGridMgr.resources[4]);
        AddMergedResource(CGridMgr.resources[3]);
        AddMergedResource(CGridMgr.resources[9]);
        // Compared with the erase grid's set, this grid adds dictionary 2 and also dictionary 13,
        // like the disc utility page.
        AddMergedResource(CGridMgr.resources[2]);
        AddMergedResource(CGridMgr.resources[14]);
        AddMergedResource(CGridMgr.resources[13]);
        return true;
    }
    #endregion

    #region PrepareEventHanlder

    protected override bool PrepareEventHanlder()
    {
        ON_LOADED(OnLoaded);
        ON_BTN_CLICK("IDC_BTN_BROWSERSOURCEIMAGE", OnBtnBrowserSourceImage);
        ON_BTN_CLICK("IDC_BTN_BROWSERHD", OnBtnBrowserHD);
        // Repeat buttons keep firing while held, so the copy count steps one at a time within the
        // clamps below.
        ON_RPBTN_CLICK("UpRepeat", OnRBtnUp);
        ON_RPBTN_CLICK("DownRepeat", OnRBtnDown);
        ON_TOGGLE_BTN_CHECKED("RadioButton_RecordToDevice", OnRadRecordToDeviceChecked);
        ON_TOGGLE_BTN_CHECKED("RadioButton_RecordToHD", OnRadRecordToHDChecked);
        // The source and target combo boxes share one selection handler.
        ON_SELECTION_CHANGED("SourceComboBox", OnComboBoxSelectionChanged);
        ON_SELECTION_CHANGED("DeviceComboBox", OnComboBoxSelectionChanged);
        m_pDispatcherTimer = new DispatcherTimer();
        ON_DISPATCHERTIMER(m_pDispatcherTimer, OnDispatcherTimer);
        m_pDispatcherTimerErase = new DispatcherTimer();
        // The erase timer is bound to the same handler as the main timer.
        ON_DISPATCHERTIMER(m_pDispatcherTimerErase, OnDispatcherTimer);
        return true;
    }
    #endregion

    #region OnLoaded

    protected void OnLoaded(object sender, RoutedEventArgs args)
    {
    }
    #endregion

    #region Event Function

    protected void OnRBtnUp(object sender, RoutedEventArgs args)
    {
        int nCopies = Convert.ToInt32(m_ptbCopyNumber.Text);
        // The value is clamped before adding, so the count tops out at 99: text 98 gives 99, and
        // text 99 or higher also gives 99.
        if (nCopies > 98)
        {
            nCopies = 98;
        }
        m_ptbCopyNumber.Text = Convert.ToString(nCopies + 1);
    }

    protected void OnRBtnDown(object sender, RoutedEventArgs args)
    {
        int nCopies = Convert.ToInt32(m_ptbCopyNumber.Text);
        // The value is clamped before subtracting, so the count bottoms out at 1: text 2 gives 1,
        // and text 1, 0 or negative also gives 1.
        if (nCopies < 2)
        {
            nCopies = 2;
        }
        m_ptbCopyNumber.Text = Convert.ToString(nCopies - 1);
    }

    protected void OnRadRecordToDeviceChecked(object sender, RoutedEventArgs args)
    {
        EnableControls(true);
    }

    protected void OnRadRecordToHDChecked(object sender, RoutedEventArgs args)
    {
        EnableControls(false);
    }

    protected bool IsRecordToDevice()
    {
        // IsChecked is bool?, and Equals(true) is false for both unchecked and null.
        return m_pradRecordToDevice.IsChecked.Equals(true);
    }

    protected unsafe int IsSameDisc()
    {
        int result;
        CDrvManager* drvMgr = Module1.GetDrvManager(m_pBurnMgr);
        // Returns 1 when the drive manager's source and target drive values are equal, meaning one
        // drive both reads and writes.
        if (Module1.GetSourceDrive(drvMgr) == Module1.GetTargetDrive(drvMgr))
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    protected int IsSrcImage()
    {
        int result = 0;
        ComboBoxItem comboBoxItem = (ComboBoxItem)m_pcmbSource.SelectedItem;
        // The image entry carries a boxed int -1 as its DataContext. Equals needs both type and
        // value to match, so any other item counts as a drive.
        if (comboBoxItem.DataContext.Equals(-1))
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    protected int DiscToDisc()
    {
        int result;
        // The source is checked first, then the target, and _DiscToDisc runs only when both checks
        // pass. The result is 0 when the source check or the copy returns 0, otherwise 1.
        if (CheckDiscSource() == 0)
        {
            result = 0;
        }
        else if (CheckDiscTarget() != 0)
        {
            if (_DiscToDisc() == 0)
            {
                result = 0;
            }
            else
            {
                result = 1;
            }
        }
        else
        {
            result = 1;
        }
        return result;
    }

    protected unsafe int CheckSourceImage()
    {
        // Nonzero when PathFileExistsA finds a file or folder at the stored path.
        return Module1.PathFileExistsA(Module1.CSimpleStringA_GetString((CSimpleStringA*)m_pstrImagePath));
    }

    protected unsafe int EraseTarget(int bFullErase)
    {
        int result;
        // bFullErase goes unchanged to the native EraseDisc; a negative status counts as failure.
        int nStatus = Module1.EraseDisc(Module1.GetDrvManager(m_pBurnMgr), bFullErase);
        if (nStatus < 0)
        {
            // Shows the resource error message and reports 0 without starting the timer.
            MB_ERR(1048u, 1027u);
            result = 0;
        }
        else
        {
            // The status bar stays disabled here; EnableOtherUI(true) is the shown way to enable
            // it again.
            CGridMgr.mainGrid.StatusBarGrid.IsEnabled = false;
            // Starts the erase timer with an interval argument of 500.
            SetTimer(m_pDispatcherTimerErase, 500);
            result = 1;
        }
        return result;
    }

    protected void EnableControls(bool bEnable)
    {
        // true selects writing to a drive: the target and write options are on, and the image path
        // and browse button are off. false reverses this.
        m_pcmbTarget.IsEnabled = bEnable;
        m_ptbImagePath.IsEnabled = !bEnable;
        m_pbtnBrowserHD.IsEnabled = !bEnable;
        m_pcmbWriteMethod.IsEnabled = bEnable;
        m_pcmbWriteSpeed.IsEnabled = bEnable;
        m_ptbCopyNumber.IsEnabled = bEnable;
        m_prbtnUp.IsEnabled = bEnable;
        m_prbtnDown.IsEnabled = bEnable;
        m_pchkFinalizeDisc.IsEnabled = bEnable;
        if (bEnable)
        {
            // When enabling, an empty write method or speed selection falls back to the first
            // item.
            if (m_pcmbWriteMethod.SelectedIndex == -1)
            {
                m_pcmbWriteMethod.SelectedIndex = 0;
            }
            if (m_pcmbWriteSpeed.SelectedIndex == -1)
            {
                m_pcmbWriteSpeed.SelectedIndex = 0;
            }
        }
        if (!bEnable)
        {
            // When disabling, write options are cleared and the copy count reset to 1, so
            // switching back starts from the index-0 defaults above.
            m_pcmbWriteMethod.SelectedIndex = -1;
            m_pcmbWriteSpeed.SelectedIndex = -1;
            m_pchkFinalizeDisc.IsChecked = false;
            m_ptbCopyNumber.Text = "1";
        }
        // The status bar's property button follows the same mode.
        CGridMgr.mainGrid.StatusBarGrid.EnablePropertyBtn(bEnable);
    }

    protected void EnableOtherUI(bool bEnable)
    {
        CGridMgr.mainGrid.TaskTurntableGrid.IsEnabled = bEnable;
        CGridMgr.mainGrid._DiscUtilityGrid.IsEnabled = bEnable;
        // This method only enables the status bar; disabling it is left to EraseTarget.
        if (bEnable)
        {
            CGridMgr.mainGrid.StatusBarGrid.IsEnabled = bEnable;
        }
        m_bCanExit = bEnable;
    }

    public void Init()
    {
        // The lists are filled before EnableControls runs, so its fallback to index 0 has items to
        // pick from.
        InitSourceDriver();
        InitTargetDriver();
        InitCbxWriteMethod();
        UpdateWriteSpeed();
        m_pradRecordToDevice.IsChecked = true;
        EnableControls(true);
    }

    public unsafe int DeviceChange(uint nEventType, uint dwData)
    {
        // Every device change goes to the main data manager before this grid filters it.
        Module1.NotifyDeviceChange(Module1.GetMainDataMgr(), nEventType, dwData);
        switch (nEventType)
        {
        // 0x8000 is DBT_DEVICEARRIVAL in the Win32 device broadcast API. Write speeds refresh only
        // when a volume arrives with flag 1, DBTF_MEDIA.
        case 32768u:
        {
            _DEV_BROADCAST_HDR* pHdr = (_DEV_BROADCAST_HDR*)dwData;
            // dbch_devicetype 2 is DBT_DEVTYP_VOLUME; only then may the header be read as a volume
            // record.
            if (pHdr->dbch_devicetype != 2)
            {
                return 1;
            }
            _DEV_BROADCAST_VOLUME* pVolume = (_DEV_BROADCAST_VOLUME*)pHdr;
            int nFlags = pVolume->dbcv_flags;
            if (nFlags != 1)
            {
                return 1;
            }
            UpdateWriteSpeed();
            break;
        }
        // 0x8004 is DBT_DEVICEREMOVECOMPLETE: any removed volume refreshes the write speeds, with
        // no media-flag test.
        case 32772u:
        {
            _DEV_BROADCAST_HDR* pHdr = (_DEV_BROADCAST_HDR*)dwData;
            if (pHdr->dbch_devicetype != 2)
            {
                return 1;
            }
            UpdateWriteSpeed();
            break;
        }
        }
        // Reports 1 for every event, whether handled or not.
        return 1;
    }
    #endregion

    #region Prop

    public bool IsCanExit()
    {
        return m_bCanExit;
    }

    public RadioButton RecordToDeviceButton
    {
        get
        {
            return m_pradRecordToDevice;
        }
    }

    public RadioButton RecordToHDButton
    {
        get
        {
            return m_pradRecordToHD;
        }
    }

    #endregion

    #region Dispose

    protected override void Dispose(bool bDisposing)
    {
        if (bDisposing)
        {
            try
            {
                // Frees the image path and start time first; finally still disposes the base if
                // that throws.
                ReleaseMembers();
            }
            finally
            {
                base.Dispose(true);
            }
        }
        else
        {
            // Finalizer path leaves native members untouched and disposes only the base.
            base.Dispose(false);
        }
    }
    #endregion
}
#endregion
