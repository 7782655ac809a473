using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Microsoft.Win32;

internal partial class OneClickCopyGrid
{
    /// <summary>
    /// Created by the disc utility page after the main grid holds it, so its burn manager is
    /// there to share.
    /// </summary>
    public unsafe OneClickCopyGrid(string pStrName) : base(pStrName, Module1.AfxGetResourceHandle())
    {
        m_bCanExit = true;
        m_pBurnMgr = CGridMgr.mainGrid._DiscUtilityGrid.GetBurnMgr();
        m_pstrImagePath = Module1.NewString();
        m_pStartTime = Module1.COleDateTime_ctor((COleDateTime*)Module1.@new(12u));
        m_pcmbSource = (ComboBox)m_pGrid.FindName("SourceComboBox");
        m_pcmbTarget = (ComboBox)m_pGrid.FindName("DeviceComboBox");
        m_pcmbWriteMethod = (ComboBox)m_pGrid.FindName("WriteMethodComboBox");
        m_pcmbWriteSpeed = (ComboBox)m_pGrid.FindName("WriteSpeedComboBox");
        m_pradRecordToDevice = (RadioButton)m_pGrid.FindName("RadioButton_RecordToDevice");
        m_pradRecordToHD = (RadioButton)m_pGrid.FindName("RadioButton_RecordToHD");
        m_prbtnUp = (RepeatButton)m_pGrid.FindName("UpRepeat");
        m_prbtnDown = (RepeatButton)m_pGrid.FindName("DownRepeat");
        m_pbtnBrowserHD = (Button)m_pGrid.FindName("IDC_BTN_BROWSERHD");
        m_ptbCopyNumber = (TextBox)m_pGrid.FindName("CopyNumber");
        m_ptbImagePath = (TextBox)m_pGrid.FindName("ImagePath");
        m_pchkFinalizeDisc = (CheckBox)m_pGrid.FindName("FinalizeDisc");
        ON_BLOCK_TEXT("SourceText", LoadResString(1707));
        ON_BLOCK_TEXT("WriteMethodText", LoadResString(1850));
        ON_BLOCK_TEXT("WriteSpeedText", LoadResString(1851));
        ON_BLOCK_TEXT("CopiesText", LoadResString(1852));
        ON_TOGGLE_BTN_TEXT("FinalizeDisc", LoadResString(1853));
        ON_TOGGLE_BTN_TEXT("RadioButton_RecordToDevice", LoadResString(1854));
        ON_TOGGLE_BTN_TEXT("RadioButton_RecordToHD", LoadResString(1855));
        ON_BTN_TOOLTIP("IDC_BTN_BROWSERSOURCEIMAGE", LoadResString(1701));
        ON_BTN_TOOLTIP("IDC_BTN_BROWSERHD", LoadResString(1702));
        Init();
    }

    /// <summary>
    /// The picked image becomes the source combo's image item (id -1), added once and then
    /// reused.
    /// </summary>
    protected unsafe void OnBtnBrowserSourceImage(object sender, RoutedEventArgs args)
    {
        OpenFileDialog dlg = new OpenFileDialog();
        dlg.Filter = LoadResString(1856);
        if (dlg.ShowDialog() != true)
        {
            return;
        }
        Module1.SetString(m_pstrImagePath, dlg.FileName);
        ComboBoxItem item = null;
        foreach (ComboBoxItem pItem in m_pcmbSource.Items)
        {
            if (pItem.DataContext.Equals(-1))
            {
                item = pItem;
            }
        }
        if (item == null)
        {
            item = new ComboBoxItem();
            item.DataContext = -1;
            m_pcmbSource.Items.Add(item);
        }
        item.Content = dlg.FileName;
        m_pcmbSource.SelectedItem = item;
    }

    protected void OnBtnBrowserHD(object sender, RoutedEventArgs args)
    {
        SaveFileDialog dlg = new SaveFileDialog();
        dlg.Filter = LoadResString(1856);
        if (dlg.ShowDialog() == true)
        {
            m_ptbImagePath.Text = dlg.FileName;
        }
    }

    /// <summary>
    /// Hands both choices to the drive manager (source -1: the image file); a new target brings
    /// its write speeds. BeginCopy calls it with no sender to hand them again.
    /// </summary>
    protected unsafe void OnComboBoxSelectionChanged(object sender, SelectionChangedEventArgs args)
    {
        Module1.SetDrives(Module1.GetDrvManager(m_pBurnMgr), SelectedId(m_pcmbSource), SelectedId(m_pcmbTarget));
        if (sender == m_pcmbTarget)
        {
            UpdateWriteSpeed();
        }
    }

    /// <summary>
    /// Both timers show the job's progress and the time since the start. When the job ends: after
    /// the erase of a non-empty target the copy follows; otherwise the other panes come back.
    /// </summary>
    protected unsafe void OnDispatcherTimer(object sender, EventArgs args)
    {
        ((ProgressBar)m_pGrid.FindName("CopyProgress")).Value = Module1.GetJobPercent();
        ON_BLOCK_TEXT("CopyTime", (DateTime.Now - DateTime.FromOADate(m_pStartTime->m_dt)).ToString(@"hh\:mm\:ss"));
        if (CStubJob.IsRunning)
        {
            return;
        }
        KillTimer((DispatcherTimer)sender);
        if (sender == m_pDispatcherTimerErase && CStubJob.Current.State == BURN_STATE.BURN_DONE && _DiscToDisc() != 0)
        {
            return;
        }
        m_bRuning = false;
        EnableOtherUI(true);
    }

    /// <summary>The write speeds (from the settings file); the first is chosen for a device.</summary>
    protected void UpdateWriteSpeed()
    {
        m_pcmbWriteSpeed.Items.Clear();
        FillCombo(m_pcmbWriteSpeed, CStubSettings.GetList("WriteSpeeds"), IsRecordToDevice() ? 0 : -1);
    }

    protected unsafe void InitSourceDriver()
    {
        FillCombo(m_pcmbSource, Module1.GetDriveNames(Module1.GetDrvManager(m_pBurnMgr)), 0);
    }

    /// <summary>The second drive is the first target, so source and target differ when they can.</summary>
    protected unsafe void InitTargetDriver()
    {
        FillCombo(m_pcmbTarget, Module1.GetDriveNames(Module1.GetDrvManager(m_pBurnMgr)), 1);
    }

    protected void InitCbxWriteMethod()
    {
        FillCombo(m_pcmbWriteMethod, CStubSettings.GetList("WriteMethods"), -1);
    }

    /// <summary>
    /// Refuses a missing image file, an empty (or absent) source disc and, for a device target,
    /// the source drive itself.
    /// </summary>
    protected unsafe int CheckDiscSource()
    {
        CDrvManager* pDrvMgr = Module1.GetDrvManager(m_pBurnMgr);
        uint nTextID = 0;
        if (IsSrcImage() != 0)
        {
            if (CheckSourceImage() == 0)
            {
                nTextID = 1857u;
            }
        }
        else if (Module1.IsDiscBlank(pDrvMgr, Module1.GetSourceDrive(pDrvMgr)) != 0)
        {
            nTextID = 1858u;
        }
        else if (IsRecordToDevice() && IsSameDisc() != 0)
        {
            nTextID = 1859u;
        }
        if (nTextID != 0)
        {
            MB_ERR(nTextID, 1027u);
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// 1: the copy may start now. A device target that holds files is erased first, if the user
    /// agrees (0: the erase timer starts the copy when the erase ends).
    /// </summary>
    protected unsafe int CheckDiscTarget()
    {
        CDrvManager* pDrvMgr = Module1.GetDrvManager(m_pBurnMgr);
        if (!IsRecordToDevice() || Module1.IsDiscBlank(pDrvMgr, Module1.GetTargetDrive(pDrvMgr)) != 0)
        {
            return 1;
        }
        if (MessageBox.Show(LoadResString(1860), LoadResString(1027), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
        {
            EraseTarget(0);
        }
        return 0;
    }

    /// <summary>
    /// Starts the job that makes all the copies (to the device, or into the image file on the
    /// hard disk) and the copy timer that follows it.
    /// </summary>
    protected unsafe int _DiscToDisc()
    {
        string strTargetImage = IsRecordToDevice() ? null : m_ptbImagePath.Text;
        if (strTargetImage == "")
        {
            MB_ERR(1861u, 1027u);
            return 0;
        }
        string strSourceImage = IsSrcImage() != 0 ? Module1.GetString(m_pstrImagePath) : null;
        if (Module1.StartDiscCopy(Module1.GetDrvManager(m_pBurnMgr), strSourceImage, strTargetImage, m_nCopies) < 0)
        {
            return 0;
        }
        m_bRuning = true;
        SetTimer(m_pDispatcherTimer, 500);
        return 1;
    }

    protected void MB_ERR(uint nTextID, uint nCaptionID)
    {
        MessageBox.Show(LoadResString((int)nTextID), LoadResString((int)nCaptionID), MessageBoxButton.OK, MessageBoxImage.Error);
    }

    /// <summary>
    /// Starts the page's job (status bar start); true when the copy job runs. When the target is
    /// erased first, false: the status bar stays disabled until the copy after the erase ends.
    /// </summary>
    public unsafe bool BeginCopy()
    {
        if (m_pcmbSource.SelectedItem == null || m_pcmbTarget.SelectedItem == null)
        {
            return false;
        }
        // The erase page may have handed another target to the shared drive manager.
        OnComboBoxSelectionChanged(null, null);
        m_nCopies = Convert.ToInt32(m_ptbCopyNumber.Text);
        Module1.COleDateTime_ctor(m_pStartTime);
        EnableOtherUI(false);
        DiscToDisc();
        // Nothing runs after a refused check or a declined erase: the other panes come back.
        if (!m_bRuning && !m_pDispatcherTimerErase.IsEnabled)
        {
            EnableOtherUI(true);
        }
        return m_bRuning;
    }

    public void StopCopy()
    {
        CStubJob.Stop();
    }

    private static int SelectedId(ComboBox pComboBox)
    {
        return pComboBox.SelectedItem == null ? -1 : ((ComboBoxItem)pComboBox.SelectedItem).DataContext.GetHashCode();
    }

    /// <summary>Adds one item per name, its id its index, and selects nSelect (or the last).</summary>
    internal static void FillCombo(ComboBox pComboBox, string[] names, int nSelect)
    {
        for (int i = 0; i < names.Length; i++)
        {
            ComboBoxItem item = new ComboBoxItem();
            item.Content = names[i];
            item.DataContext = i;
            pComboBox.Items.Add(item);
        }
        pComboBox.SelectedIndex = Math.Min(nSelect, names.Length - 1);
    }
}
