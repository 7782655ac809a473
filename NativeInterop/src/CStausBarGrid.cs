/*
 * Drives the main window's status bar: a progress bar, a status line, a convert button that serves
 * as both start and cancel, and a settings button. SwitchStatusBar and SwitchConvertButton record
 * the new cancel mode and set the button tooltip at once. They then fade the convert button out
 * over 0.75 s. OnHideConvertBtnComplete then restyles both buttons, applies the recorded progress
 * and status text, and fades the button back in. LockOtherGrids enables or disables the other
 * panels of the main grid, and Dispose frees the native burning-status object held by pointer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Windows.Threading;
using WPFHelper;

partial class CStausBarGrid : CGridWrapper
{
    /// <summary>
    /// Frees the native burning-status object through Module1 and clears the pointer, so a second
    /// call does nothing.
    /// </summary>
    unsafe private void ReleaseBurningStatus()
    {
        if (m_pBurningStatus != null)
        {
            Module1.CBurningStatusInfo_delDtor(m_pBurningStatus, 1u);
            m_pBurningStatus = null;
        }
    }

    /// <summary>
    /// On explicit disposal the native object is freed first, and the finally block still disposes
    /// the base class if that release throws. On the finalizer path only the base class is called
    /// and the pointer is left as it is.
    /// </summary>
    protected override void Dispose(bool bDisposing)
    {
        if (bDisposing)
        {
            try
            {
                ReleaseBurningStatus();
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

    /// <summary>
    /// Progress and status text are recorded by SwitchStatusBar and applied by
    /// OnHideConvertBtnComplete when the fade-out ends. SwitchConvertButton leaves them unchanged,
    /// so its fade reapplies the last recorded values.
    /// </summary>
    int m_nStartProgressPos = 0;
    string m_strStatusString;
    /// <summary>
    /// Cancel mode is set at the start of each switch, before the button visibly changes.
    /// </summary>
    bool m_bCancel;

    TextBlock m_pScheduleInfo;
    ProgressBar m_pProgressBar;
    TextBlock m_pStatusText;
    Button m_pConvertBtn;
    Button m_pSettingBtn;

    private DispatcherTimer m_pDispatcherTimer;

    /// <summary>
    /// Native object owned by this grid; null means there is nothing to release.
    /// </summary>
    unsafe private CBurningStatusInfo* m_pBurningStatus = null;

    /// <summary>
    /// Locks the other panels while a job runs (true) and unlocks them again (false).
    /// </summary>
    public void LockOtherGrids(bool bLock)
    {
        // Locking disables the other panels and unlocking enables them.
        if (bLock)
        {
            UpdateOtherGridStatus(false);

        }
        else
        {

            UpdateOtherGridStatus(true);
        }
    }

    public void UpdateOtherGridStatus(bool bEnable)
    {
        Button pBtn = null;
        // The three main-grid panels change before the settings button is looked up, so they
        // follow bEnable even when the button is not found.
        CGridMgr.mainGrid.CurrentTaskGrid.IsEnabled = bEnable;
        CGridMgr.mainGrid.TaskTurntableGrid.IsEnabled = bEnable;
        CGridMgr.mainGrid.PreviewGrid.IsEnabled = bEnable;

        pBtn = (Button)m_pGrid.FindName("SettingBtn");
        if (pBtn == null)
            return;
        pBtn.IsEnabled = bEnable;
    }

    public bool EnableStartBtn(bool bEnable)
    {
        Button pBtn = null;

        // Returns false when the template has no ConvertBtn, and true once its state is set.
        pBtn = (Button)m_pGrid.FindName("ConvertBtn");
        if (pBtn == null)
            return false;


        pBtn.IsEnabled = bEnable;
        return true;
    }

    public bool EnablePropertyBtn(bool bEnable)
    {
        Button pBtn = null;
        pBtn = (Button)m_pGrid.FindName("SettingBtn");
        pBtn.IsEnabled = bEnable;

        // The schedule controls follow the settings button.
        EnableSchedule(bEnable);
        return true;
    }

    public bool ShowStartOrStopBtn(bool bStart)
    {

        // Showing the start button means leaving cancel mode, hence the negation.
        this.SwitchConvertButton(!bStart);

        return true;
    }

    protected override bool PrepareResource()
    {
        AddMergedResource(CGridMgr.resources[0]);
        AddMergedResource(CGridMgr.resources[5]);
        AddMergedResource(CGridMgr.resources[1]);
        AddMergedResource(CGridMgr.resources[6]);
        AddMergedResource(CGridMgr.resources[14]);

        return true;
    }

    protected override bool PrepareEventHanlder()
    {
        // Binds the named template buttons to their click handlers, then creates the timer here
        // and attaches it to OnDispatcherTimer.
        ON_BTN_CLICK("SettingBtn", OnBtnSetting);
        ON_BTN_CLICK("ConvertBtn", OnBtnConvert);

        m_pDispatcherTimer = new DispatcherTimer();
        ON_DISPATCHERTIMER(m_pDispatcherTimer, OnDispatcherTimer);

        return true;
    }

    public double Progress
    {
        // Reads 0, and ignores writes, while no progress bar has been found.
        get { return (m_pProgressBar == null)? 0 : m_pProgressBar.Value; }
        set { if (m_pProgressBar != null) m_pProgressBar.Value = value; }
    }


    public string StatusText
    {
        set { if (m_pStatusText != null) m_pStatusText.Text = value; }
    }

    public bool IsCancelButton
    {
        get 
        {
            // Reports the mode last requested, even while the button is still fading.
            return m_bCancel;
        }
    }

    /// <summary>
    /// Runs once the convert button has faded to zero opacity, so the styles and values are swapped
    /// while it is invisible. A 0.75 s animation then brings its opacity back to 1.
    /// </summary>
    protected void OnHideConvertBtnComplete(object sender, EventArgs args)
    {
        ChangePropertyBtnStyle();

        ChangeConvertBtnStyle();
        Progress = m_nStartProgressPos;
        StatusText = m_strStatusString;

        DoubleAnimation pDA = new DoubleAnimation();
        pDA.To = 1; pDA.Duration = new Duration(TimeSpan.FromSeconds(0.75));

        Storyboard pSB = new Storyboard();
        Storyboard.SetTargetName(pDA, m_pConvertBtn.Name);
        Storyboard.SetTargetProperty(pDA, new PropertyPath(UIElement.OpacityProperty));
        pSB.Children.Add(pDA);
        pSB.Begin(m_pConvertBtn);
    }

    public void SwitchStatusBar(int progress, string statusText, bool cancel)
    {
        m_nStartProgressPos = progress; m_strStatusString = statusText;
        m_bCancel = cancel;

        // The progress bar and status text reach opacity 0 at 0.75 s, when the button is hidden
        // and the new values are applied. They return to 1 at 1.5 s, as the button's own fade-in
        // ends.
        DoubleAnimationUsingKeyFrames pDAUKF = new DoubleAnimationUsingKeyFrames();
        SplineDoubleKeyFrame pSDKF = null;
        pSDKF = new SplineDoubleKeyFrame();
        pSDKF.KeyTime = TimeSpan.FromSeconds(0.75);
        pSDKF.Value = 0;
        pDAUKF.KeyFrames.Add(pSDKF);

        pSDKF = new SplineDoubleKeyFrame();
        pSDKF.KeyTime = TimeSpan.FromSeconds(0.75) + TimeSpan.FromSeconds(0.75);
        pSDKF.Value = 1;
        pDAUKF.KeyFrames.Add(pSDKF);
        Storyboard pSB = null;
        pSB = new Storyboard();

        Storyboard.SetTargetName(pDAUKF, m_pProgressBar.Name);
        Storyboard.SetTargetProperty(pDAUKF, new PropertyPath(UIElement.OpacityProperty));
        pSB.Children.Add(pDAUKF);
        pSB.Begin(m_pProgressBar);

        // The same key-frame animation is retargeted by name to the status text and started in a
        // second storyboard.
        Storyboard pSB2 = new Storyboard();
        Storyboard.SetTargetName(pDAUKF, m_pStatusText.Name);
        Storyboard.SetTargetProperty(pDAUKF, new PropertyPath(UIElement.OpacityProperty));
        pSB2.Children.Add(pDAUKF);
        pSB2.Begin(m_pStatusText);

        // Fade-out of the convert button; its completion handler performs the actual switch.
        DoubleAnimation pDA = new DoubleAnimation();
        pDA.To = 0; pDA.Duration = new Duration(TimeSpan.FromSeconds(0.75));

        string strToolTipText = null;
        // Cancel mode uses string 1712 and start mode uses 1711. The exception is an Erase subtask
        // in the disc utility panel, which uses 1140.
        if (cancel)
        {
            strToolTipText = LoadResString(1712);
        }
        else
        {

            strToolTipText = LoadResString(1711);
            CTaskBaseGrid pTaskBaseGrid = CGridMgr.mainGrid.CurrentTaskGrid;        // 获取当前任务

            if (pTaskBaseGrid != null)
            {

                if (pTaskBaseGrid == CGridMgr.mainGrid._DiscUtilityGrid)
                {
            
                    CDeviceListGrid pDeviceListGrid = CGridMgr.mainGrid._DiscUtilityGrid.DeviceListGrid;

                    if (pDeviceListGrid != null)
                    {

                        SubTask_Type type = pDeviceListGrid.SubTaskType;
                        if( type == SubTask_Type.Erase )
                        {
                            strToolTipText = LoadResString(1140);
                        }
                    }
                }
            }
        }

        m_pConvertBtn.ToolTip = strToolTipText;


        Storyboard pSB1 = new Storyboard();
        // When this fade ends, OnHideConvertBtnComplete makes the visible swap.
        ON_STORYBOARD_COMPLETE(pSB1, new EventHandler(OnHideConvertBtnComplete));
        Storyboard.SetTargetName(pDA, m_pConvertBtn.Name);
        Storyboard.SetTargetProperty(pDA, new PropertyPath(UIElement.OpacityProperty));
        pSB1.Children.Add(pDA);
        pSB1.Begin(m_pConvertBtn);
    }

    /// <summary>
    /// Same fade-and-swap as SwitchStatusBar, but for the button only. The progress bar and status
    /// text are not animated, and no Erase tooltip is chosen.
    /// </summary>
    public void SwitchConvertButton(bool cancel)
    {
        m_bCancel = cancel;

        string strToolTipText = null;

        if (cancel)
        {

            strToolTipText = LoadResString(1712);
        }						
        else
        {

            strToolTipText = LoadResString(1711);
        }

        m_pConvertBtn.ToolTip = strToolTipText;

        DoubleAnimation pDA = new DoubleAnimation();
        pDA.To = 0;
        pDA.Duration = new Duration(TimeSpan.FromSeconds(0.75));

        Storyboard pSB = new Storyboard();
        ON_STORYBOARD_COMPLETE(pSB, new EventHandler(OnHideConvertBtnComplete));

        Storyboard.SetTargetName(pDA, m_pConvertBtn.Name);
        Storyboard.SetTargetProperty(pDA, new PropertyPath(UIElement.OpacityProperty));
        pSB.Children.Add(pDA);
        pSB.Begin(m_pConvertBtn);
    }

    private Grid m_pSchedleGrid = null;
    public bool m_bShowSchedule = false;

    public void Scheduleburn()
    {
        // Runs the convert handler with a null sender and null arguments, as a click would without
        // an event source.
        this.OnBtnConvert(null, null);
    }
}
