using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

partial class CStausBarGrid
{
    TextBox m_pScheduleTime;
    /// Fires at the scheduled start time.
    DispatcherTimer m_pScheduleTimer;

    /// <summary>
    /// Finds the controls and creates the status block the running job reports into.
    /// </summary>
    public unsafe CStausBarGrid(string pStrName) : base(pStrName, Module1.AfxGetResourceHandle())
    {
        m_pProgressBar = (ProgressBar)m_pGrid.FindName("StatusProgressBar");
        m_pStatusText = (TextBlock)m_pGrid.FindName("StatusText");
        m_pConvertBtn = (Button)m_pGrid.FindName("ConvertBtn");
        m_pSettingBtn = (Button)m_pGrid.FindName("SettingBtn");
        m_pScheduleInfo = (TextBlock)m_pGrid.FindName("ScheduleInfo");
        m_pSchedleGrid = (Grid)m_pGrid.FindName("ScheduleGrid");
        m_pScheduleTime = (TextBox)m_pGrid.FindName("ScheduleTime");
        m_pConvertBtn.Content = LoadResString(1711);
        m_pSettingBtn.Content = LoadResString(1710);
        ON_BLOCK_TEXT("ScheduleLabel", LoadResString(1715));
        ((Button)m_pGrid.FindName("ScheduleOKBtn")).Content = LoadResString(1742);
        ON_BTN_CLICK("ScheduleOKBtn", OnScheduleOK);
        m_pScheduleTimer = new DispatcherTimer();
        ON_DISPATCHERTIMER(m_pScheduleTimer, OnScheduleTimer);

        m_pBurningStatus = Module1.CBurningStatusInfo_ctor((CBurningStatusInfo*)Module1.@new((uint)sizeof(CBurningStatusInfo)));
    }

    /// <summary>
    /// Start: the current task page starts its job (for the disc utility, the sub-task the device
    /// strip picked); once it runs the bar turns to cancel, the other panes are locked and the
    /// timer follows the job. Cancel: the page stops its job; the timer restores the bar.
    /// </summary>
    protected void OnBtnConvert(object sender, RoutedEventArgs args)
    {
        CMainGrid pMainGrid = CGridMgr.mainGrid;
        Func<bool> pBegin = null;
        Action pStop = null;

        // The page the turntable just chose is shown (and finds its controls) only once the last
        // one has faded out; until then there is nothing of it to start.
        if (!pMainGrid.CurrentTaskGrid.IsLoaded)
        {
            return;
        }
        switch (pMainGrid.TaskTurntableGrid.CurrentTaskType())
        {
        case Task_Type.TaskType_ConvertVideo:
            pBegin = pMainGrid.ConvertDVDGrid.BeginBurn;
            pStop = pMainGrid.ConvertDVDGrid.StopBurn;
            break;
        case Task_Type.TaskType_ConvertAVCHD:
            pBegin = pMainGrid._ConvertAVCHDGrid.BeginBurn;
            pStop = pMainGrid._ConvertAVCHDGrid.StopBurn;
            break;
        case Task_Type.TaskType_ConvertFile:
            pBegin = pMainGrid.ConvertFileGrid.BeginBurn;
            pStop = pMainGrid.ConvertFileGrid.StopBurn;
            break;
        case Task_Type.TaskType_DiscUtility:
            switch (pMainGrid._DiscUtilityGrid.DeviceListGrid.SubTaskType)
            {
            case SubTask_Type.OneClickCopy:
                pBegin = pMainGrid._DiscUtilityGrid._OneClickCopyGrid.BeginCopy;
                pStop = pMainGrid._DiscUtilityGrid._OneClickCopyGrid.StopCopy;
                break;
            case SubTask_Type.Erase:
                pBegin = pMainGrid._DiscUtilityGrid._EraseDiscGrid.BeginErase;
                pStop = pMainGrid._DiscUtilityGrid._EraseDiscGrid.StopErase;
                break;
            }
            break;
        case Task_Type.TaskType_CopytoGo:
            pBegin = pMainGrid.CopyToGoGrid.BeginCopy;
            pStop = pMainGrid.CopyToGoGrid.StopCopy;
            break;
        }

        if (pBegin == null)
        {
            return;
        }
        if (m_bCancel)
        {
            pStop();
            return;
        }
        if (pBegin())
        {
            SwitchStatusBar(0, string.Format(LoadResString(1738), 0), true);
            LockOtherGrids(true);
            SetTimer(m_pDispatcherTimer, 500);
        }
    }

    /// <summary>The settings: shows or hides the schedule panel.</summary>
    protected void OnBtnSetting(object sender, RoutedEventArgs args)
    {
        m_bShowSchedule = !m_bShowSchedule;
        m_pSchedleGrid.Visibility = m_bShowSchedule ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// Arms the schedule at the time in the box (the next such time, today or tomorrow); a box
    /// that holds no time disarms it.
    /// </summary>
    protected unsafe void OnScheduleOK(object sender, RoutedEventArgs args)
    {
        DateTime time;
        bool bArm = DateTime.TryParse(m_pScheduleTime.Text, out time);
        // Only the time of day counts (a date typed with it would give a past or too far a start).
        time = DateTime.Today + time.TimeOfDay;

        m_pScheduleTimer.Stop();
        m_pScheduleInfo.Text = "";
        if (bArm)
        {
            if (time <= DateTime.Now)
            {
                time = time.AddDays(1);
            }
            m_pScheduleTimer.Interval = time - DateTime.Now;
            m_pScheduleTimer.Start();
            m_pScheduleInfo.Text = LoadResString(1715) + " " + time.ToShortTimeString();
        }
        Module1.SetSchedule(Module1.GetMainDataMgr(), bArm);
    }

    /// <summary>
    /// The scheduled time has come: the current page starts its job (a page without a scheduled
    /// start, copy to go or disc utility, keeps the base's ScheduleBeginBurn, which starts none).
    /// </summary>
    protected void OnScheduleTimer(object sender, EventArgs args)
    {
        m_pScheduleTimer.Stop();
        m_pScheduleInfo.Text = "";
        CGridMgr.mainGrid.StartScheduleBurn();
    }

    /// <summary>
    /// Progress and status text from the status block while the job runs; when it has ended, its
    /// end is shown, the start button comes back and the other panes are enabled again.
    /// </summary>
    protected unsafe void OnDispatcherTimer(object sender, EventArgs args)
    {
        CBurningStatusInfo* pStatus = m_pBurningStatus;
        int nProgress = (pStatus->m_nTotal > 0) ? (int)(pStatus->m_nDone * 100 / pStatus->m_nTotal) : 0;

        if (pStatus->m_eState == BURN_STATE.BURN_RUNNING)
        {
            Progress = nProgress;
            StatusText = string.Format(LoadResString(1738), nProgress);
            return;
        }
        KillTimer(m_pDispatcherTimer);
        // 1739 done, 1740 failed, 1741 cancelled.
        SwitchStatusBar(nProgress, LoadResString(1739 + (int)pStatus->m_eState - (int)BURN_STATE.BURN_DONE), false);
        LockOtherGrids(false);
    }

    /// <summary>
    /// The settings button (the schedule) shows, enabled whatever One Click Copy's output made it,
    /// on the convert pages, the ones with a scheduled start, and not while the button cancels a
    /// job; with it goes an open schedule panel.
    /// </summary>
    protected void ChangePropertyBtnStyle()
    {
        Task_Type eTask = CGridMgr.mainGrid.TaskTurntableGrid.CurrentTaskType();
        bool bShow = !m_bCancel && (eTask == Task_Type.TaskType_ConvertVideo || eTask == Task_Type.TaskType_ConvertAVCHD ||
                                    eTask == Task_Type.TaskType_ConvertFile);

        m_pSettingBtn.Visibility = bShow ? Visibility.Visible : Visibility.Hidden;
        if (bShow)
        {
            EnablePropertyBtn(true);
        }
        else
        {
            m_bShowSchedule = false;
            m_pSchedleGrid.Visibility = Visibility.Collapsed;
        }
    }

    /// <summary>
    /// The button shows its action: the tool tip SwitchStatusBar or SwitchConvertButton chose for
    /// the mode (start, start erasing or cancel).
    /// </summary>
    protected void ChangeConvertBtnStyle()
    {
        m_pConvertBtn.Content = m_pConvertBtn.ToolTip;
    }

    public void EnableSchedule(bool bEnable)
    {
        m_pSchedleGrid.IsEnabled = bEnable;
    }
}
