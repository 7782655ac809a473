using System;
using System.Windows;
using System.Windows.Controls;

internal partial class EraseDiscGrid
{
    /// <summary>
    /// Shows the erase's progress and the time since its start; when it ends the other panes come
    /// back.
    /// </summary>
    protected unsafe void OnDispatcherTimer(object sender, EventArgs args)
    {
        Module1.COleDateTime_ctor(m_pCurrentTime);
        m_pElapsedTime->m_span = m_pCurrentTime->m_dt - m_pStartTime->m_dt;
        ((ProgressBar)m_pGrid.FindName("EraseProgress")).Value = Module1.GetJobPercent();
        ON_BLOCK_TEXT("EraseTime", TimeSpan.FromDays(m_pElapsedTime->m_span).ToString(@"hh\:mm\:ss"));
        if (CStubJob.IsRunning)
        {
            return;
        }
        KillTimer(m_pDispatcherTimer);
        m_bWork = 0;
        EnableOtherUI(true);
    }

    /// <summary>The drives of the disc utility page's drive manager; the first is chosen.</summary>
    protected unsafe void InitTargetDriver()
    {
        OneClickCopyGrid.FillCombo(m_pcmbTarget, Module1.GetDriveNames(Module1.GetDrvManager(CGridMgr.mainGrid._DiscUtilityGrid.GetBurnMgr())), 0);
    }

    /// <summary>
    /// Starts the page's job (status bar start): erases the chosen drive, quick or full as the
    /// radio buttons say; true when it runs.
    /// </summary>
    public unsafe bool BeginErase()
    {
        CDrvManager* pDrvMgr = Module1.GetDrvManager(CGridMgr.mainGrid._DiscUtilityGrid.GetBurnMgr());
        if (m_pcmbTarget.SelectedItem == null)
        {
            return false;
        }
        Module1.SetDrives(pDrvMgr, Module1.GetSourceDrive(pDrvMgr), ((ComboBoxItem)m_pcmbTarget.SelectedItem).DataContext.GetHashCode());
        if (Module1.EraseDisc(pDrvMgr, ((RadioButton)m_pGrid.FindName("ID_RAD_FULLERASE")).IsChecked == true ? 1 : 0) < 0)
        {
            return false;
        }
        m_bWork = 1;
        Module1.COleDateTime_ctor(m_pStartTime);
        EnableOtherUI(false);
        SetTimer(m_pDispatcherTimer, 500);
        return true;
    }

    public void StopErase()
    {
        CStubJob.Stop();
    }
}
