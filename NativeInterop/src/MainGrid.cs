/*
 * Builds the main window's content grid and keeps one task page at a time inside a task frame,
 * with a shared area that shows either the preview page or the information page. Switching tasks
 * moves the current page into m_pPreviousTaskGrid and installs the new one. The outgoing page is
 * animated out, and DelaySwitchToXXX later puts the new page into the frame. ShowInformationGrid
 * and the two Delay...Grid methods use the same fade-then-replace pattern for the
 * preview/information area. Window actions such as drag, minimize and close become Windows
 * messages to the native main window. CGridMgr holds shared static state, and the remaining types
 * are row-data holders and fixed-size wrappers that forward copy and destroy to native routines in
 * Module1.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Windows.Media.Animation;
using WPFHelper;


internal partial class CMainGrid : CGridWrapper 
    {   
        /// <summary>
        /// Win32 values for these messages: WM_CLOSE is sent to close the window; WM_NCLBUTTONDOWN
        /// with HTCAPTION makes a client-area press act like a press on the title bar, which starts
        /// a window drag; WM_SYSCOMMAND with SC_MINIMIZE minimizes.
        /// </summary>
        private const uint WM_CLOSE = 0x0010;
        private const uint WM_NCLBUTTONDOWN = 0x00A1;
        private const uint WM_SYSCOMMAND = 0x0112;
        private const uint HTCAPTION = 2;
        private const uint SC_MINIMIZE = 0xF020;

        /// <summary>
        /// Child page references, all set to null by the constructor. SwitchToConvertDVD,
        /// SwitchToDiscUtility and ShowInformationGrid create their pages the first time they are
        /// needed, hidden at first.
        /// </summary>
        private CTaskTurntableGrid m_pTaskTurntableGrid;
        private CConvertDVDGrid m_pConvertDVDGrid;
        private CConvertFileGrid m_pConvertFileGrid;
        private CCopyToGoGrid m_pCopyToGoGrid;
        private ConvertAVCHDGrid m_pConvertAVCHDGrid;
        private DiscUtilityGrid m_pDiscUtilityGrid;
        private CStausBarGrid m_pStatusBarGrid;
        private CPreviewGrid m_pPreviewGrid;
        private InformationGrid m_pInformationGrid;
        /// <summary>
        /// Panel that holds the visible task page. Every method that fills it clears it first, so
        /// it keeps one child.
        /// </summary>
        private StackPanel m_pTaskFrame;
        private Storyboard m_pSwitchTaskStoryboard;
        /// <summary>
        /// A switch copies the current page here before replacing it, so this is the page being
        /// animated out. It stays null until the second switch.
        /// </summary>
        private CTaskBaseGrid m_pPreviousTaskGrid;
        private CTaskBaseGrid m_pCurrentTaskGrid;
        /// <summary>
        /// Says which page the shared preview/information frame should show. ShowInformationGrid
        /// and ShowInfo write it, and IsInformationGridShow reads it.
        /// </summary>
        private bool m_bShowInformation;
        private MenuItem m_pEnglishMenuItem;
        private MenuItem m_pJapaneseMenuItem;
        private MenuItem m_pGermanMenuItem;
        private MenuItem m_pFrenchMenuItem;
        private MenuItem m_pSpanishMenuItem;
        private MenuItem m_pTChineseMenuItem;

        /// <summary>
        /// Passes the name and the native resource handle to the base wrapper, which loads the
        /// XAML-defined controls through InitWPFControls.
        /// </summary>
        public unsafe CMainGrid(string pStrName) : base(pStrName, Module1.AfxGetResourceHandle())
        {
            // Stays false if InitWPFControls throws. The finally block then disposes the
            // half-built base, and the exception still reaches the caller because nothing catches
            // it.
            bool bok = false;

            try {
                m_pTaskTurntableGrid = null;
                m_pPreviewGrid = null;
                m_pConvertDVDGrid = null;
                m_pConvertFileGrid = null;
                m_pCopyToGoGrid = null; 
                m_pConvertAVCHDGrid = null;
                m_pDiscUtilityGrid = null;
                m_pStatusBarGrid = null;
                m_pInformationGrid = null;
                m_pEnglishMenuItem = null;
                m_pJapaneseMenuItem = null;
                m_pGermanMenuItem = null;
                m_pFrenchMenuItem = null;
                m_pSpanishMenuItem = null;
                m_pTChineseMenuItem = null;
                m_pPreviousTaskGrid = null;
                m_pCurrentTaskGrid = null;
                m_pTaskFrame = null;
                m_pSwitchTaskStoryboard = null;
                m_bShowInformation = false;
                // Load the control from .xaml file.
                InitWPFControls();
                bok = true;
            } finally {
                if (!bok) {
                    base.Dispose(true);
                }
            }
        }

        public CTaskTurntableGrid TaskTurntableGrid
        {
	        get{ return m_pTaskTurntableGrid;}
        }

        public CPreviewGrid PreviewGrid
        {
            get { return m_pPreviewGrid; }
        }

        public CConvertDVDGrid ConvertDVDGrid
        {
            get { return m_pConvertDVDGrid; }
        }

        public CConvertFileGrid ConvertFileGrid
        {
	        get{ return m_pConvertFileGrid; }
        }

        public CCopyToGoGrid CopyToGoGrid
        {
	        get{ return m_pCopyToGoGrid;}
        }

        public ConvertAVCHDGrid _ConvertAVCHDGrid
        {
	        get{ return m_pConvertAVCHDGrid;}
        }

        public DiscUtilityGrid _DiscUtilityGrid
        {
	        get{ return m_pDiscUtilityGrid;}
        }

        public CStausBarGrid StatusBarGrid
        {
	        get{ return m_pStatusBarGrid;}
        }
        
        /// <summary>
        /// Null until a second task page has been switched in.
        /// </summary>
        public CTaskBaseGrid PreviousTaskGrid
        {
            get { return m_pPreviousTaskGrid; }
        }

        public CTaskBaseGrid CurrentTaskGrid
        {
            get { return m_pCurrentTaskGrid; }
        }

        public InformationGrid InfoGrid
        {
            get { return m_pInformationGrid; }
        }
        
        /// <summary>
        /// The setter changes only the flag, not what is on screen. ShowInformationGrid changes
        /// both.
        /// </summary>
        public bool ShowInfo
        {
            get { return m_bShowInformation; }
            set { m_bShowInformation = value; }
        }
        
        /// <summary>
        /// Merges six shared dictionaries taken from the static CGridMgr.resources by
        /// RESOURCE_OFFSET index. CGridMgr.resources must be filled before this grid is built, or
        /// the indexing throws. It always returns true.
        /// </summary>
        protected override bool PrepareResource()
        {
            AddMergedResource(CGridMgr.resources[(int)RESOURCE_OFFSET.RESOURCE_DATATEMPLATE]);
	        // You can use the resource used by the Form before the Form has been prepared. These resources must be add to the Mainn_pGrid before these Form is loaded.
	        AddMergedResource( CGridMgr.resources[(int)RESOURCE_OFFSET.RESOURCE_BTNSTYLE] );
            AddMergedResource(CGridMgr.resources[(int)RESOURCE_OFFSET.RESOURCE_COMMON]);
            AddMergedResource( CGridMgr.resources[(int)RESOURCE_OFFSET.RESOURCE_BTNSTYLE_SYSTEM]);
            AddMergedResource( CGridMgr.resources[(int)RESOURCE_OFFSET.RESOURCE_DEVICEBTN]);
            AddMergedResource( CGridMgr.resources[(int)RESOURCE_OFFSET.RESOURCE_WIZARDBTN]);

	        return true;
        }
        
        /// <summary>
        /// Wires handlers by element name, so each string here must match an x:Name in the grid's
        /// XAML. Help and close each have both a button and a menu entry bound to the same handler.
        /// Tooltip texts come from the string table through LoadResString.
        /// </summary>
        protected override  bool  PrepareEventHanlder()
        {
            Button btn;
            string  sTip = null;
            btn = null;

            // Bind events to events handler
            ON_LOADED(OnLoaded);
	        ON_LBUTTONDOWN(OnMouseLeftButtonDown);
	        ON_BTN_CLICK("HelpBtn", OnHelp);
	        ON_BTN_CLICK("MinimizeBtn", OnMin);
	        ON_BTN_CLICK("ExitBtn", OnClose);
            // Bind events to events handler for the Frame control.
            ON_FRAME_CONTENTRENDER("PreviewAndInfoFrame", OnPreviewAndInfoFrameContentRender);
            // Bind the 'MenuItem' to the event handler.
            ON_MENU_ITEM_CLICK("Sub2Menu_English", OnEnglish);
            ON_MENU_ITEM_CLICK("Sub2Menu_Japanese", OnJapanese);
            ON_MENU_ITEM_CLICK("Sub2Menu_German", OnGerman);
            ON_MENU_ITEM_CLICK("Sub2Menu_French", OnFrench);
            ON_MENU_ITEM_CLICK("Sub2Menu_Spanish", OnSpanish);
            ON_MENU_ITEM_CLICK("Sub2Menu_TChinese", OnTChinese);
            ON_MENU_ITEM_CLICK("Sub2Menu_Help", OnHelp);
            ON_MENU_ITEM_CLICK("Sub2Menu_Upgrade", OnMenuBuyandpurchase);
            ON_MENU_ITEM_CLICK("Sub2Menu_Activate", OnMenuActivate);
			ON_MENU_ITEM_CLICK("Sub2Menu_Register", OnMenuRegister);
            ON_MENU_ITEM_CLICK("Sub2Menu_About", OnAboutDlg);
            ON_MENU_ITEM_CLICK("SubMenu_Exit", OnClose);

            // Create the tip.
            sTip = LoadResString((int)IDS_OF_TT.IDS_STRING1716);
            ON_BTN_TOOLTIP("HelpBtn", sTip);
            sTip = LoadResString((int)IDS_OF_TT.IDS_STRING1717);
            ON_BTN_TOOLTIP("MinimizeBtn", sTip);
            sTip = LoadResString((int)IDS_OF_TT.IDS_STRING1718);
            ON_BTN_TOOLTIP("ExitBtn", sTip);

            // For MAINWND_LOGO.
            btn = (Button)m_pGrid.FindName("ProductLogoBtn");
            if (btn != null)
            {
                btn.MouseEnter += OnMouseOnLogoBtn;
                // Registered with handledEventsToo set to true, because a WPF Button marks
                // left-button down and up as handled during its own click processing. A plain +=
                // would never fire for these two events.
                btn.AddHandler(Button.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnMouseDownLogoBtn), true);
                btn.AddHandler(Button.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnMouseUpLogoBtn), true);
                btn.MouseLeave += OnMouseLeaveLogoBtn;
            }
            return true;
        }

        /// <summary>
        /// Lets the user drag the borderless window by pressing anywhere on the grid. It posts a
        /// title-bar press to the native main window and does nothing if AfxGetMainWnd returns
        /// null.
        /// </summary>
        protected unsafe void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs args)
        {
            CMainWnd* pMainWnd;
            pMainWnd = (CMainWnd*)Module1.AfxGetMainWnd();
            
            if (pMainWnd == null) {
            } else {
                unsafe {
                    int     nLPara;
                    Point   vPoint;

                    vPoint = args.GetPosition((IInputElement)sender);
                    // Packs the point the way MAKELPARAM does: x in the low 16 bits and y in the
                    // high 16 bits. For example, (120.7, 35.2) becomes 120 and 35, and 35 << 16 |
                    // 120 gives 2293880.
                    nLPara = ((ushort)(vPoint.X)) | (((ushort)(vPoint.Y)) << 16);
                    Module1.PostMessage((CWnd*)pMainWnd, WM_NCLBUTTONDOWN, HTCAPTION, nLPara); 
                }
            }
        }

        /// <summary>
        /// The result is read as a permission: 1 means the window may close, and 0 means the
        /// running work should block closing.
        /// </summary>
        protected int CanCancel()
        {
            int                 nRet;
	        nRet = 1;

            // Returns 1 when closing is allowed and 0 when it should be blocked. Task types not
            // listed here, and disc-utility subtasks other than OneClickCopy and Erase (or none yet,
            // before the page's first Loaded made its device strip), fall through with the default of 1.
            switch (TaskTurntableGrid.CurrentTaskType())
            {
            case Task_Type.TaskType_ConvertVideo:                       // Convert Video or DVD Movie.
            case Task_Type.TaskType_ConvertFile:
            case Task_Type.TaskType_ConvertAVCHD:
		        unsafe {
        		    // For the three conversion tasks, the native data manager decides whether the
        		    // work can be cancelled.
        		    nRet = Module1.ICanCancel( Module1.GetMainDataMgr() );
		        }
		        break;
            case Task_Type.TaskType_DiscUtility:                        // Disc Utility.
        	    // Reaches the disc-utility page through the static CGridMgr.mainGrid instead of
        	    // this instance's field.
        	    switch( CGridMgr.mainGrid._DiscUtilityGrid.DeviceListGrid?.SubTaskType )
        	    {
    	        case SubTask_Type.OneClickCopy:  
    		        // IsCanExit() true maps to 1, meaning this subtask may be cancelled.
    		        // IsWorkingOrNot uses the same call with the opposite mapping.
    		        nRet = CGridMgr.mainGrid._DiscUtilityGrid._OneClickCopyGrid.IsCanExit() ? 1 : 0;
    	            break;
    	        case SubTask_Type.Erase:
    		        nRet = CGridMgr.mainGrid._DiscUtilityGrid._EraseDiscGrid.IsCanExit() ? 1 : 0;
    	            break;
        	    } 
        	    break;
            case Task_Type.TaskType_CopytoGo:                           // Copy to Go.
                // IsRunning returns 0 when idle, which allows closing. Any nonzero value blocks
                // closing.
                nRet = (m_pCopyToGoGrid.IsRunning() == 0) ? 1 : 0;
                break;
            }

	        return nRet;
        }

        /// <summary>
        /// For the conversion tasks, clears the viewer process id kept by the native data manager.
        /// Every other task type does nothing here.
        /// </summary>
        protected unsafe void DoSomethingBeforeCloseWnd()
        {
            switch (TaskTurntableGrid.CurrentTaskType()) {  // Convert Video or DVD Movie.
                case Task_Type.TaskType_ConvertVideo:
                case Task_Type.TaskType_ConvertFile:
                case Task_Type.TaskType_ConvertAVCHD:

                Module1.ClearViewerProcessPid(Module1.GetMainDataMgr());
                break;
            }
        }

        /// <summary>
        /// Uses SendMessage, so the native window's WM_CLOSE handling finishes before this handler
        /// returns. Both the exit button and the exit menu entry land here.
        /// </summary>
        protected unsafe void OnClose(object sender, RoutedEventArgs args)
        {
            CMainWnd* pMainWnd;
            pMainWnd = (CMainWnd*)Module1.AfxGetMainWnd();
            
            if (pMainWnd == null) {
            } else {
                Module1.SendMessage((CWnd*)pMainWnd, WM_CLOSE, 0, 0);
            }
            
        }

        /// <summary>
        /// Uses PostMessage, so the minimize is queued and this handler returns at once. Nothing
        /// happens when there is no main window.
        /// </summary>
        protected unsafe void OnMin(object sender, RoutedEventArgs args)
        {
            CMainWnd* pMainWnd;
            pMainWnd = (CMainWnd*)Module1.AfxGetMainWnd();

            if (pMainWnd == null) {
            } else {
                Module1.PostMessage((CWnd*)pMainWnd, WM_SYSCOMMAND, SC_MINIMIZE, 0);
            }
        }

        /// <summary>
        /// Shows the current task page and fades it in over 0.5 seconds. It does nothing if no page
        /// has been switched in yet.
        /// </summary>
        protected void OnSwitchTaskFrameContentRender(Object sender, EventArgs args)
        {
            if (m_pCurrentTaskGrid == null) {
                return;
            }

            // Just show it. This was invisible.
            m_pCurrentTaskGrid.Visibility = System.Windows.Visibility.Visible;
            // Set 'DoubleAnimation.To'
            m_pCurrentTaskGrid.AnimationShow(true, 0.5);
        }

        /// <summary>
        /// Both activation menu entries call the same native routine, and only the eInstActivation
        /// mode differs.
        /// </summary>
        protected void OnMenuBuyandpurchase(object sender, RoutedEventArgs args)
        {
            Module1.InstActiveation(eInstActivation.INST_ACTIVATION_PURCHASE);
        }

        protected void OnMenuActivate(object sender, RoutedEventArgs args)
        {
            Module1.InstActiveation(eInstActivation.INST_ACTIVATION_ACTIV);
        }

        protected void OnMenuRegister(object sender, RoutedEventArgs args)
		{
			Module1.GotoLink(8);
		}

        /// <summary>
        /// The three logo handlers swap the image in the element named "PruductLogoImage" for
        /// hover, press and leave. The name is used exactly as spelled in the XAML.
        /// </summary>
        protected void OnMouseOnLogoBtn(object sender, MouseEventArgs args)
        {
            LoadImageA("PruductLogoImage", "Images\\DVDCopyLogoH.png");
        }
        protected void OnMouseDownLogoBtn(object sender, MouseButtonEventArgs args)
        {
            LoadImageA("PruductLogoImage", "Images\\DVDCopyLogoD.png");
        }
        protected void OnMouseLeaveLogoBtn(object sender, MouseEventArgs args)
        {
            LoadImageA("PruductLogoImage", "Images\\DVDCopyLogoU.png");
        }

        /// <summary>
        /// Creates the DVD conversion page on first use, hidden so it does not appear before its
        /// fade-in. If another page was showing, this only animates that page out, and
        /// DelaySwitchToXXX must then put the new page into the frame. On the first switch there is
        /// nothing to animate out, so the page is added and faded in at once.
        /// </summary>
        public void SwitchToConvertDVD()
        {
            if (m_pConvertDVDGrid == null) {
                m_pConvertDVDGrid = new CConvertDVDGrid("ConvertDVDGrid");
                m_pConvertDVDGrid.Visibility = System.Windows.Visibility.Hidden;
            }

            m_pPreviousTaskGrid = m_pCurrentTaskGrid;
            m_pCurrentTaskGrid = m_pConvertDVDGrid;

            if (m_pPreviousTaskGrid != null) {
                m_pPreviousTaskGrid.AnimationShow(false, TaskTurntableGrid.AnimationDuration);
            } else {
                m_pTaskFrame.Children.Clear();
                m_pTaskFrame.Children.Add(m_pCurrentTaskGrid);
                // Just show it. This was invisible.
                m_pCurrentTaskGrid.Visibility = System.Windows.Visibility.Visible;
                // Set 'DoubleAnimation.To'
                m_pCurrentTaskGrid.AnimationShow(true, 0.5);
            }

            if (StatusBarGrid != null) {
                // Resets the status bar to the empty type whenever the task changes.
                StatusBarGrid.SwitchStatusBar((int)STATUSBAR_TYPE.SB_TYPE_NONE, null, false);
            }

            // The DVD task uses the preview area, so it switches back to the preview page, which
            // may fade out the information page, and makes the preview visible.
            if (m_pPreviewGrid != null)
            {
                ShowInformationGrid(false);
                m_pPreviewGrid.Visibility = System.Windows.Visibility.Visible;
                m_pPreviewGrid.UpdateUIState(false, false, false, 7);
            }
        }

        /// <summary>
        /// Follows the same switch pattern as SwitchToConvertDVD, but this task shows no preview.
        /// Preview and information are collapsed so they free their layout space, and playback is
        /// disabled. m_bShowInformation is left unchanged.
        /// </summary>
        public void SwitchToDiscUtility()
        {
            if (m_pDiscUtilityGrid == null)
            {
                m_pDiscUtilityGrid = new DiscUtilityGrid("DiscUtilityTaskGrid");
                m_pDiscUtilityGrid.Visibility = System.Windows.Visibility.Hidden;
            }

            m_pPreviousTaskGrid = m_pCurrentTaskGrid;
            m_pCurrentTaskGrid = m_pDiscUtilityGrid;

            if (m_pPreviousTaskGrid != null)
            {
                m_pPreviousTaskGrid.AnimationShow(false, TaskTurntableGrid.AnimationDuration);
            }
            else
            {
                m_pTaskFrame.Children.Clear();
                m_pTaskFrame.Children.Add(m_pCurrentTaskGrid);
                // Just show it. This was invisible.
                m_pCurrentTaskGrid.Visibility = System.Windows.Visibility.Visible;
                // Set 'DoubleAnimation.To'
                m_pCurrentTaskGrid.AnimationShow(true, 0.5);
            }
            
            if (StatusBarGrid != null)
            {
                StatusBarGrid.SwitchStatusBar((int)STATUSBAR_TYPE.SB_TYPE_NONE, null, false);
            }

            if (m_pPreviewGrid != null)
            {
                if (m_pInformationGrid != null) {
                    m_pInformationGrid.Visibility = System.Windows.Visibility.Collapsed;
                }
                m_pPreviewGrid.Visibility = System.Windows.Visibility.Collapsed;
                m_pPreviewGrid.UpdateUIState(false, false, false, 0);
                m_pPreviewGrid.SetPlayBtnEnableOrNot(false);
            }
        }

        /// <summary>
        /// Uses the reverse sense of CanCancel: nonzero means a job is in progress. Disc-utility
        /// subtasks other than OneClickCopy and Erase, and task types not listed, return 0. For
        /// Copy to Go, the raw IsRunning value is passed through, so any nonzero value means busy.
        /// </summary>
        public int IsWorkingOrNot()
        {
            int 			nRet = 0;

            switch (TaskTurntableGrid.CurrentTaskType())
            {
            case Task_Type.TaskType_ConvertVideo:    // Convert Video or DVD Movie.
            case Task_Type.TaskType_ConvertFile:
            case Task_Type.TaskType_ConvertAVCHD:
                unsafe {
                    nRet = (int)Module1.IsWorkingNow(Module1.GetMainDataMgr());
                }
                break;
            case Task_Type.TaskType_DiscUtility:     // Disc Utility.
                switch (CGridMgr.mainGrid._DiscUtilityGrid.DeviceListGrid.SubTaskType)
                {
                case SubTask_Type.OneClickCopy:
                    nRet = CGridMgr.mainGrid._DiscUtilityGrid._OneClickCopyGrid.IsCanExit() ? 0 : 1;
                    break;
                case SubTask_Type.Erase:
                    nRet = CGridMgr.mainGrid._DiscUtilityGrid._EraseDiscGrid.IsCanExit() ? 0 : 1;
                    break;
                }
                break;
            case Task_Type.TaskType_CopytoGo:   // Copy to Go.
                nRet = m_pCopyToGoGrid.IsRunning();
                break;
            }

            return nRet;
        }

        /// <summary>
        /// Completes a switch begun by SwitchToConvertDVD or SwitchToDiscUtility, which only
        /// animate the old page out when one exists. It needs m_pCurrentTaskGrid to be set, because
        /// the page is added without a null check.
        /// </summary>
        public void DelaySwitchToXXX()
        {
            if (m_pTaskFrame == null) {
            } else {
                // Must clear first before add children, otherwise will cause multiple children problem.
                m_pTaskFrame.Children.Clear();
                m_pTaskFrame.Children.Add(m_pCurrentTaskGrid);
                // Just show it. This was invisible.
                m_pCurrentTaskGrid.Visibility = System.Windows.Visibility.Visible;
                // Set 'DoubleAnimation.To'
                m_pCurrentTaskGrid.AnimationShow(true, 0.5);
            }
        }

        /// <summary>
        /// Passes the native device notification's event type and data to the current task page and
        /// returns that page's result. It returns 0 when no page is set.
        /// </summary>
        public int DeviceChange(UInt32 nEventType, UInt32 dwData)
        {
	        int 		nRet;

            if (m_pCurrentTaskGrid != null) {
                nRet = m_pCurrentTaskGrid.DeviceChange(nEventType, dwData);
            } else {
                nRet = 0;
            }

            return nRet;
        }

        /// <summary>
        /// When both pages exist, the outgoing one fades from opacity 1 to 0 over 0.5 seconds and
        /// the frame content is left unchanged; DelayShowInformationGrid or DelayShowPreviewGrid
        /// then swaps it. The test is whether the other page exists, not whether it is visible, so
        /// once both pages have been created every call takes the fade path. The incoming page is
        /// created Hidden on first use. The MarshalAs attribute passes the bool as a single byte
        /// across interop.
        /// </summary>
        public void ShowInformationGrid([MarshalAs(UnmanagedType.U1)] bool show)
        {
            m_bShowInformation = show;

            if (show) {
                // Show infomation grid.
                if (m_pInformationGrid == null) {
                    m_pInformationGrid = new InformationGrid("InfomationGrid");
                    m_pInformationGrid.Visibility = Visibility.Hidden;
                }
                if (m_pPreviewGrid != null) {
                    TimeSpan timeSpan = TimeSpan.FromSeconds(0.5);
                    Duration duration = new Duration(timeSpan);
                    m_pPreviewGrid.OpacityShow(false, duration, 1, 0);
                } else {
                    SetFrameContent("PreviewAndInfoFrame", m_pInformationGrid);
                }
                
            } else {
                // Show preview grid.
                if (m_pPreviewGrid == null) {
                    m_pPreviewGrid = new CPreviewGrid("PreviewGrid");
                    m_pPreviewGrid.Visibility = Visibility.Hidden;
                }
                if (m_pInformationGrid != null) {
                    TimeSpan timeSpan = TimeSpan.FromSeconds(0.5);
                    Duration duration = new Duration(timeSpan);
                    m_pInformationGrid.OpacityShow(false, duration, 1, 0);
                } else {
                    SetFrameContent("PreviewAndInfoFrame", m_pPreviewGrid);
                }
                
            }
        }

        /// <summary>
        /// Puts the information page into the shared frame. It does nothing if that page has never
        /// been created.
        /// </summary>
        public void DelayShowInformationGrid()
        {
            if (m_pInformationGrid == null) {
            } else {
                SetFrameContent("PreviewAndInfoFrame", m_pInformationGrid);
            }
        }

        /// <summary>
        /// Puts the preview page into the shared frame. It does nothing if that page has never been
        /// created.
        /// </summary>
        public void DelayShowPreviewGrid()
        {
            if (m_pPreviewGrid == null) {
            } else {
                SetFrameContent("PreviewAndInfoFrame", m_pPreviewGrid);
            }
        }

        // Begin Schedule
        public void StartScheduleBurn()
        {
            // Passes the scheduled-burn start to whichever task page is current. It does nothing
            // when there is none.
            if (m_pCurrentTaskGrid == null) {
                return;
            } else {
                m_pCurrentTaskGrid.ScheduleBeginBurn();
            }
        }

        /// <summary>
        /// Uses Collapsed rather than Hidden, so a hidden status bar frees its layout space.
        /// m_pStatusBarGrid must be set before this is called.
        /// </summary>
        public void ShowStatusBar([MarshalAs(UnmanagedType.U1)] bool bShow)
        {
            if (bShow) {
                m_pStatusBarGrid.Visibility = Visibility.Visible;
            } else {
                m_pStatusBarGrid.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Returns the flag as 1 or 0 instead of a bool.
        /// </summary>
        public int IsInformationGridShow()
        {
            return m_bShowInformation ? 1 : 0;
        }

        /// <summary>
        /// Both branches forward to the base with the same disposing flag. The try/finally ensures
        /// base.Dispose(true) runs.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool bDisposing)
        {
   	        if (bDisposing) {
		        try {
		        } finally {
			        base.Dispose(true);
		        }
	        } else {
		        base.Dispose( false );
	        }
        }
    }

 /// <summary>
 /// Static state shared across the UI: the main grid, the resource dictionaries indexed by
 /// RESOURCE_OFFSET, and the device-button style and templates. Creating an instance resets four of
 /// these statics to null.
 /// </summary>
 internal class CGridMgr
    {
        public static CMainGrid mainGrid = null;
        public static CWPFResources resources = null;
        /// <summary>
        /// Maps each SubTask_Type to its DataTemplate. It stays null until
        /// LoadDeviceBtnDataTemplate has run with mainGrid set.
        /// </summary>
        public static Hashtable deviceBtnDataTemplate = null;
        public static Style deviceBtnStyle = null;
        /// <summary>
        /// An ordered list of subtask ids paired with the resource key names used to look up their
        /// templates.
        /// </summary>
        public static Collection<StyleID2Name> deviceBtnStyleID2Name = null;

        public CGridMgr()
        {
            mainGrid = null;
            resources = null;
            deviceBtnDataTemplate = null;
            deviceBtnStyle = null;
        }

        /// <summary>
        /// Builds the device-button tables once. It returns at once if the table already exists or
        /// mainGrid is still null. OneClickCopy, Erase and DVD are always included. Music and the
        /// six portable-device entries are added only when GetSoleDiscUtilityItemMode is nonzero,
        /// and Video, VCD and DivX only when GetTaskSchedulingMode is 0. With both modes 0 there
        /// are 6 entries; with the sole mode nonzero and scheduling 0 there are 13.
        /// </summary>
        static public unsafe void LoadDeviceBtnDataTemplate()
        { 
            if (deviceBtnDataTemplate == null) {
                if (mainGrid != null) {
                    CDVDCopyApp*          pApp;
                    pApp = (CDVDCopyApp*)Module1.AfxGetApp();
                    // Initialize the collection of 'StyleID2Name'.
                    deviceBtnStyle = (Style)resources[(int)RESOURCE_OFFSET.RESOURCE_DEVICEBTN]["DeviceRadioButton"];
                    deviceBtnStyleID2Name = new Collection<StyleID2Name>();
                    deviceBtnStyleID2Name.Add(new StyleID2Name(SubTask_Type.OneClickCopy, "OneClickCopy"));
                    deviceBtnStyleID2Name.Add(new StyleID2Name(SubTask_Type.Erase, "Erase"));
                    unsafe
                    {
                        if (Module1.GetSoleDiscUtilityItemMode(pApp) != 0) {
                            deviceBtnStyleID2Name.Add(new StyleID2Name(SubTask_Type.Music, "Music"));
                        }
                        if (Module1.GetTaskSchedulingMode(pApp) == 0) {
                            deviceBtnStyleID2Name.Add(new StyleID2Name(SubTask_Type.Video, "Video"));
                        }
                        if (Module1.GetSoleDiscUtilityItemMode(pApp) != 0) {
                            deviceBtnStyleID2Name.Add(new StyleID2Name(SubTask_Type.CellPhone, "CellPhone"));
                            deviceBtnStyleID2Name.Add(new StyleID2Name(SubTask_Type.GameBoy, "GameBoy"));
                            deviceBtnStyleID2Name.Add(new StyleID2Name(SubTask_Type.Zune, "Zune"));
                            deviceBtnStyleID2Name.Add(new StyleID2Name(SubTask_Type.PSP, "PSP"));
                            deviceBtnStyleID2Name.Add(new StyleID2Name(SubTask_Type.iPhone, "iPhone"));
                            deviceBtnStyleID2Name.Add(new StyleID2Name(SubTask_Type.Ipod, "iPod"));
                        }
                    }
                    
                    deviceBtnStyleID2Name.Add(new StyleID2Name(SubTask_Type.DVD, "DVD"));
                    unsafe
                    {
                        if (Module1.GetTaskSchedulingMode(pApp) == 0)
                        {
                            deviceBtnStyleID2Name.Add(new StyleID2Name(SubTask_Type.VCD, "VCD"));
                            deviceBtnStyleID2Name.Add(new StyleID2Name(SubTask_Type.DivX, "DivX"));
                        }
                    }
                    // Load the DataTemplate of 'Popup_Button'.
                    deviceBtnDataTemplate = new Hashtable();
                    int ix = 0;
                    // Looks up each name as a key in the data-template dictionary. A missing key
                    // gives a null entry, because a ResourceDictionary returns null for unknown
                    // keys. A repeated id would make Hashtable.Add throw.
                    while (ix < deviceBtnStyleID2Name.Count) {
                        StyleID2Name styleID2Name = deviceBtnStyleID2Name[ix];
                        string strName = styleID2Name.Name;
                        DataTemplate dataTemplate = (DataTemplate)resources[(int)RESOURCE_OFFSET.RESOURCE_DATATEMPLATE][strName];
                        deviceBtnDataTemplate.Add(styleID2Name.Id, dataTemplate);
                        ix++;
                    }
                }
            }

            return;
        }
    }

 /// <summary>
 /// An opaque 112-byte block that matches the native layout and declares no managed fields.
 /// Assignment and destruction go through native routines, and both pointers must refer to
 /// constructed objects.
 /// </summary>
 [StructLayout(LayoutKind.Sequential, Size = 112)]
 internal struct _ThumbInfo
 {
    public unsafe static void CopyFrom(
        _ThumbInfo* pDst, 
        _ThumbInfo* pSrc)
    {
        Module1._ThumbInfo_operator_assign(pDst, pSrc);
    }

    public unsafe static void Destroy(
        _ThumbInfo* pThumbInfo)
    {
        Module1._ThumbInfo_dtor_defaultargs_2(pThumbInfo);
    }
 }

 /// <summary>
 /// A 28-byte block with the layout of a native std::string. Assignment must go through the native
 /// operator, because a raw byte copy would leave two strings sharing one heap buffer.
 /// </summary>
 [StructLayout(LayoutKind.Sequential, Size = 28)]
 internal struct StdString
 {
    public unsafe static void CopyFrom(
        StdString* pDst, 
        StdString* pSrc)
    {
        Module1.basic_string_char_std_char_traits_char_std_allocator_char__operator_assign(pDst, pSrc);
    }
 }

/// <summary>
/// Row data for a DVD tree list view. Each instance builds its own checkbox, quality combo box and
/// 15 by 15 property button. Styles and templates come from the given grid through TryFindResource,
/// which returns null for a missing key and leaves the control's default look. A null grid throws
/// NotSupportedException. Content and Duration start as null.
/// </summary>
internal class ConvertDVDTreeListViewItemData
    {
        private CheckBox checkedBtn;
        private string content;
        private string duration;
        private ComboBox cbQualityLevel;
        private Button propertyBtn;

        /// Constructor
        public ConvertDVDTreeListViewItemData(Grid grid)
        {
            if (grid == null) {
                throw new NotSupportedException();
            }
            checkedBtn = new CheckBox();
            checkedBtn.Style = (Style)grid.TryFindResource("CheckBoxStyle1");
            content = null;
            duration = null;
            cbQualityLevel = new ComboBox();
            cbQualityLevel.Style = (Style)grid.TryFindResource("ComboBox1");
            cbQualityLevel.HorizontalAlignment = HorizontalAlignment.Center;
            cbQualityLevel.VerticalAlignment = VerticalAlignment.Center;
            propertyBtn = new Button();
            propertyBtn.Style = (Style)grid.TryFindResource("TopBtn");
            propertyBtn.ContentTemplate = (DataTemplate)grid.TryFindResource("Property");
            propertyBtn.Width = 15;
            propertyBtn.Height = 15;
            propertyBtn.HorizontalAlignment = HorizontalAlignment.Center;
            propertyBtn.VerticalAlignment = VerticalAlignment.Center;
        }

        /// Check box
        public CheckBox CheckedBtn
        {
            get { return checkedBtn; }
        }

        /// Content
        public string Content
        {
            get { return content; }
            set { content = value; }
        }

        /// Duration
        public string Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        /// Combo box
        public ComboBox QualityLevel
        {
            get { return cbQualityLevel; }
        }

        /// Button
        public Button PropertyBtn
        {
            get { return propertyBtn; }
        }
    }

 /// <summary>
 /// A 48-byte native block. Copy and destroy forward to the native assignment operator and
 /// destructor.
 /// </summary>
 [StructLayout(LayoutKind.Sequential, Size = 48)]
 internal struct CTask
 {
    public unsafe static void CopyFrom(
        CTask* pDst, 
        CTask* pSrc)
    {
        Module1.CTask_operator_assign(pDst, pSrc);
    }

    public unsafe static void Destroy(
        CTask* pTask)
    {
        Module1.CTask_dtor_defaultargs_2(pTask);
    }
 }

 /// <summary>
 /// A 24-byte native block with the same copy and destroy forwarding as CTask.
 /// </summary>
 [StructLayout(LayoutKind.Sequential, Size = 24)]
 internal struct CUrl
 {
    public unsafe static void CopyFrom(
        CUrl* pDst, 
        CUrl* pSrc)
    {
        Module1.CUrl_operator_assign(pDst, pSrc);
    }

    public unsafe static void Destroy(
        CUrl* pUrl)
    {
        Module1.CUrl_dtor_defaultargs_2(pUrl);
    }
 }
/// <summary>
/// Row data for a thumbnail list. The public m_pThumbInfo is a raw native pointer, and no member of
/// this class copies or frees it.
/// </summary>
internal class CListThumbNailItemData
    {
        private string m_psDuration;
        private System.Windows.Controls.Image m_pImgThumb;
        private string m_psName;
        public unsafe _ThumbInfo* m_pThumbInfo;

        public string Duration
        {
            get {
                return m_psDuration;
            }
            set {
                m_psDuration = value;
            }
        }

        public System.Windows.Controls.Image ThumbImage
        {
            get {
                return m_pImgThumb;
            }
            set {
                m_pImgThumb = value;
            }
        }

        public string Content
        {
            get {
                return m_psName;
            }
            set {
                m_psName = value;
            }
        }
    }
/// <summary>
/// Row data for a list view. The constructor sets every field, and every property is a plain
/// read/write pass-through. Size, Duration and Path are kept as display strings, and ItemData is an
/// integer tag carried with the row.
/// </summary>
internal class CTG_ListViewItem
	{
        public CTG_ListViewItem( CheckBox checkBox, CustomControls.EditBox editBox, string content, string type, string duration,
			string size, string path, int nItemData )
        {
			this._checkBox = checkBox;
			this._editBox = editBox;
            this._content = content;
            this._type = type;
            this._duration = duration;
			this._size = size;
            this._path = path;
            this._nItemData = nItemData;
        }

		public CheckBox Check
		{
			get { return this._checkBox; }
			set { this._checkBox = value; }
		}

		public CustomControls.EditBox editBox
		{
			get { return this._editBox; }
			set { this._editBox = value; }
		}

		public string Content
		{
			get { return this._content; }
			set { this._content = value; }
		}

        public string Type
        {
            get { return this._type; }
            set { this._type = value; }
        }

        public string Duration
        {
            get { return this._duration; }
            set { this._duration = value; }
        }

        public string Size
		{
			get { return this._size; }
			set { this._size = value; }
		}

        public string Path
        {
            get { return this._path; }
            set { this._path = value; }
        }
		
		public int ItemData
		{
			get { return this._nItemData; }
			set { this._nItemData = value; }
		}

		private CheckBox _checkBox;
		private CustomControls.EditBox _editBox;
		private string _content;
		private string _type;
		private string _duration;
		private string _size;
		private string _path;
		private int _nItemData;
	}
 /// <summary>
 /// ObservableCollection raises CollectionChanged on add and remove, so bound list views update
 /// when rows change. Edits to a row's properties raise no notification, because CTG_ListViewItem
 /// does not implement INotifyPropertyChanged.
 /// </summary>
 internal class CTG_Data : ObservableCollection<CTG_ListViewItem>
	{
	        public CTG_Data()
		{
		}
	}

 /// <summary>
 /// A 16-byte block with the layout of a native vector of strings. Assignment and destruction
 /// forward to the native vector operators, which also handle each contained string.
 /// </summary>
 [StructLayout(LayoutKind.Sequential, Size = 16)]
 internal struct StdStringVector
 {
    public unsafe static void CopyFrom(
        StdStringVector* pDst, 
        StdStringVector* pSrc)
    {
        Module1.vector_std_basic_string_char_std_char_traits_char_std_allocator_char___operator_assign(pDst, pSrc);
    }

    public unsafe static void Destroy(
        StdStringVector* pVector)
    {
        Module1.vector_std_basic_string_char_std_char_traits_char_std_allocator_char___dtor_defaultargs_2(pVector);
    }
 }
