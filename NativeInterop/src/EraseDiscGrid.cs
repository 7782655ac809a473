/*
 * Builds the erase-disc sub-task grid. The constructor allocates three native date-time objects,
 * sets localized labels on named XAML elements and then loads the target drive list.
 * PrepareEventHanlder creates a dispatcher timer bound to OnDispatcherTimer. EnableOtherUI locks
 * or unlocks the rest of the main window and keeps m_bCanExit in step, and IsCanExit reports that
 * flag. Disposing frees the native objects before disposing the base class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using NativeInterop;
using WPFHelper;

#region EraseDiscGrid

internal partial class EraseDiscGrid : CGridWrapper
{
    #region "Local Variable"

    private ComboBox m_pcmbTarget;

    private int m_iCount;

    private int m_bWork;

    /// <summary>
    /// The three date-time pointers are owned by this grid and freed in ReleaseMembers.
    /// </summary>
    private unsafe COleDateTime* m_pStartTime;

    private unsafe COleDateTime* m_pCurrentTime;

    private unsafe COleDateTimeSpan* m_pElapsedTime;

    /// <summary>
    /// Starts true; EnableOtherUI sets it to match whether the rest of the window is enabled.
    /// </summary>
    private bool m_bCanExit;

    private DispatcherTimer m_pDispatcherTimer;

    #endregion

    #region Ctor

    public unsafe EraseDiscGrid(string pStrName) : base(pStrName, Module1.AfxGetResourceHandle())
    {
        RadioButton pradFullErase = null;
        RadioButton pradQuickErase = null;
        TextBlock pEraseWarning = null;
        TextBlock pEraseSource = null;
        TextBlock pEraseMethod = null;
        // Set only after every step succeeds; the finally block checks it to dispose the base when
        // construction throws.
        bool bConstructed = false;
        try
        {
            m_bWork = 0;
            m_bCanExit = true;
            // Allocates 12 bytes and runs the native constructor only when allocation returned
            // non-null. Otherwise the field stays null, which ReleaseMembers skips.
            COleDateTime* pStartTime = (COleDateTime*)Module1.@new(12u);
            m_pStartTime = (pStartTime != null) ? Module1.COleDateTime_ctor(pStartTime) : null;
            COleDateTime* pCurrentTime = (COleDateTime*)Module1.@new(12u);
            m_pCurrentTime = (pCurrentTime != null) ? Module1.COleDateTime_ctor(pCurrentTime) : null;
            COleDateTimeSpan* pElapsedTime = (COleDateTimeSpan*)Module1.@new(12u);
            m_pElapsedTime = (pElapsedTime != null) ? Module1.COleDateTimeSpan_ctor(pElapsedTime) : null;
            // FindName looks elements up by name in the loaded grid. A missing name returns null,
            // so the following property set throws and the finally block disposes the base.
            m_pcmbTarget = (ComboBox)m_pGrid.FindName("ResourceComboBox");
            pEraseWarning = (TextBlock)m_pGrid.FindName("EraseWarning");
            pEraseWarning.Text = LoadResString(1081);
            pEraseSource = (TextBlock)m_pGrid.FindName("EraseSource");
            pEraseSource.Text = LoadResString(1082);
            pEraseMethod = (TextBlock)m_pGrid.FindName("EraseMethod");
            pEraseMethod.Text = LoadResString(1083);
            pradQuickErase = (RadioButton)m_pGrid.FindName("ID_RAD_QUICKERASE");
            // Each radio button gets the same resource string for both its content and its
            // tooltip.
            pradQuickErase.Content = LoadResString(1084);
            pradQuickErase.ToolTip = LoadResString(1084);
            pradFullErase = (RadioButton)m_pGrid.FindName("ID_RAD_FULLERASE");
            pradFullErase.Content = LoadResString(1085);
            pradFullErase.ToolTip = LoadResString(1085);
            // Runs last, after all labels are set, and fills the target drive list.
            Init();
            bConstructed = true;
        }
        finally
        {
            if (!bConstructed)
            {
                // Releases base state when construction failed partway.
                base.Dispose(true);
            }
        }
    }
    #endregion

    #region ReleaseMembers

    private unsafe void ReleaseMembers()
    {
        if (m_pStartTime != null)
        {
            // Each pointer is set to null after delete, so a repeated call skips it instead of
            // freeing it again.
            Module1.delete(m_pStartTime);
            m_pStartTime = null;
        }
        if (m_pCurrentTime != null)
        {
            Module1.delete(m_pCurrentTime);
            m_pCurrentTime = null;
        }
        if (m_pElapsedTime != null)
        {
            Module1.delete(m_pElapsedTime);
            m_pElapsedTime = null;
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
        AddMergedResource(CGridMgr.resources[14]);
        return true;
    }
    #endregion

    #region PrepareEventHanlder

    protected override bool PrepareEventHanlder()
    {
        ON_LOADED(OnLoaded);
        // The timer is created and bound to OnDispatcherTimer in one step during handler setup.
        m_pDispatcherTimer = new DispatcherTimer();
        ON_DISPATCHERTIMER(m_pDispatcherTimer, OnDispatcherTimer);
        return true;
    }
    #endregion

    #region OnLoaded

    protected void OnLoaded(object sender, RoutedEventArgs args)
    {
    }
    #endregion

    #region Event Function

    public void Init()
    {
        InitTargetDriver();
    }

    public bool IsCanExit()
    {
        return m_bCanExit;
    }

    protected void EnableOtherUI(bool bEnable)
    {
        // The task turntable, the whole disc utility page and the status bar are locked or
        // unlocked together. m_bCanExit follows, so IsCanExit reports false while they are locked.
        CGridMgr.mainGrid.TaskTurntableGrid.IsEnabled = bEnable;
        CGridMgr.mainGrid._DiscUtilityGrid.IsEnabled = bEnable;
        CGridMgr.mainGrid.StatusBarGrid.IsEnabled = bEnable;
        m_bCanExit = bEnable;
    }
    #endregion

    #region Dispose

    protected override void Dispose(bool bDisposing)
    {
        if (bDisposing)
        {
            try
            {
                // Native date-time objects are freed first; finally guarantees base.Dispose(true)
                // even if that throws.
                ReleaseMembers();
            }
            finally
            {
                base.Dispose(true);
            }
        }
        else
        {
            // Finalizer path leaves the native objects as they are.
            base.Dispose(false);
        }
    }
    #endregion
}
#endregion
