/*
 * Runs the DVD-conversion page. It wires named controls and string resources to handlers, then
 * turns user actions into calls on the main data manager from Module1; those actions are scope
 * buttons, combo box selections, image or target browsing and reset. Every scope change goes
 * through ScopeTypeChanged, which stores the scope, re-syncs the title tree's check boxes,
 * recomputes the fit-to-one-disc flag and refreshes the space bar. The fit-to-one-disc logic reads
 * and writes raw int slots inside the CBackupMgr found by dereferencing the data manager pointer,
 * and the output mode slot decides which slot applies. The grid owns an unmanaged CMessageDVDInfo,
 * passes it to native list and image calls, and frees it when disposed with bDisposing true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Runtime.InteropServices;
using CustomControls;
using WPFHelper;
using System.Windows.Media.Animation;

internal partial class CConvertDVDGrid : CTaskBaseGrid
{
  /// <summary>
  /// Byte offsets into the CBackupMgr reached through the first pointer stored in the main data
  /// manager; each slot is read and written as a 32-bit int.
  /// </summary>
  private const int OutputModeOffset = 288;
  private const int FitOneDiscOffset = 308;
  /// <summary>
  /// The fit-to-one-disc flag is stored per output mode: modes 0 and 22 use FitOneDiscOffset, modes
  /// 3 and 4 use this slot, mode 6 uses FitOneDiscOffsetMode6.
  /// </summary>
  private const int FitOneDiscOffsetMode4 = 312;
  private const int FitOneDiscOffsetMode6 = 316;
  /// <summary>
  /// Target size slot, read by ResetFit2OneDisc and IsSrcLess; the planned total size is compared
  /// against it, and it is matched against 8500 and 4850.
  /// </summary>
  private const int TargetSizeOffset = 320;

  private bool m_bChangedPage;
  private TextBlock m_pSourceText;
  private TextBlock m_pTargetText;
  private TextBlock m_pProfileText;
  private TextBlock m_pModeText;
  private Button m_pAddImageBtn;
  private Button m_pAddSrcBtn;
  private Button m_pAddTarBtn;
  private Button m_pResetBtn;
  private TreeListView m_pTreeListView;
  private RadioButton m_pEntireDiscBtn;
  private RadioButton m_pMainMovieBtn;
  private RadioButton m_pCustomizeBtn;
  private ComboBox m_pSourceComb;
  private ComboBox m_pTargetComb;
  private ComboBox m_pProfileComb;
  /// <summary>
  /// Unmanaged message object owned by this grid; it is freed only through ReleaseMessage, which
  /// Dispose(true) calls.
  /// </summary>
  private unsafe CMessageDVDInfo* m_pMsg;
  /// <summary>
  /// False only while SelectSourceIndex assigns SelectedIndex, and true again right after.
  /// </summary>
  private bool m_bSourceSelChange;
  private bool m_bHasMenu;
  private int m_nSetTitle;
  private int m_nSetChapter;
  private int m_nCurSrcSel;
  private bool m_bUpdateQuality;
  private bool m_bConvertDVDGrid;
  private bool m_bInitTreelist;
  /// <summary>
  /// Written by IsSrcLess: false when the planned total fits the target, true when it overflows in
  /// a mode other than 3, 4 or 6; any other path leaves it unchanged.
  /// </summary>
  public bool m_bEnableFitToOneBtn;

  private unsafe void ReleaseMessage()
  {
    // Deletes through CMessageDVDInfo_delDtor with flag 1, then nulls the field so a second call
    // does nothing.
    if (this.m_pMsg != null)
    {
      CMessageDVDInfo* pMsg = this.m_pMsg;
      if (pMsg != null)
        Module1.CMessageDVDInfo_delDtor(pMsg, 1U);
      this.m_pMsg = (CMessageDVDInfo*) 0;
    }
  }

  private unsafe void ScopeTypeChanged(uint nID)
  {
    // Order matters: the scope is stored first so UpdateTreeListTitle reads the new value through
    // GetDVDScope, the fit flag is then recomputed against the updated titles, and the space bar
    // is refreshed last.
    Module1.SetDVDScope(Module1.GetMainDataMgr(), nID);
    this.UpdateTreeListTitle();
    this.ResetFit2OneDisc();
    this.UpdateDiscSpaceBar();
  }

  [return: MarshalAs(UnmanagedType.U1)]
  protected override bool PrepareResource()
  {
    // Merges eleven shared dictionaries from CGridMgr.resources by index, in the order listed.
    this.AddMergedResource(CGridMgr.resources[5]);
    this.AddMergedResource(CGridMgr.resources[1]);
    this.AddMergedResource(CGridMgr.resources[0]);
    this.AddMergedResource(CGridMgr.resources[8]);
    this.AddMergedResource(CGridMgr.resources[4]);
    this.AddMergedResource(CGridMgr.resources[3]);
    this.AddMergedResource(CGridMgr.resources[9]);
    this.AddMergedResource(CGridMgr.resources[2]);
    this.AddMergedResource(CGridMgr.resources[11]);
    this.AddMergedResource(CGridMgr.resources[13]);
    this.AddMergedResource(CGridMgr.resources[14]);
    return true;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  protected override bool PrepareEventHanlder()
  {
    string str = (string) null;
    // Handlers are bound by element name, so each string must match a named element in the grid's
    // markup.
    this.ON_LOADED(new RoutedEventHandler(this.OnLoaded));
    this.ON_BTN_CLICK("ImageBtn", new RoutedEventHandler(this.OnAddImage));
    this.ON_BTN_CLICK("BrowserBtn_Resource", new RoutedEventHandler(this.OnSourceBrowse));
    this.ON_BTN_CLICK("TargetBtn", new RoutedEventHandler(this.OnTargetBrowse));
    this.ON_BTN_CLICK("ResetBtn", new RoutedEventHandler(this.OnReset));
    this.ON_TOGGLE_BTN_CLICK("EntireDisc", new RoutedEventHandler(this.OnEntireDisc));
    this.ON_TOGGLE_BTN_CLICK("MainMovie", new RoutedEventHandler(this.OnMainMovie));
    this.ON_TOGGLE_BTN_CLICK("Customize", new RoutedEventHandler(this.OnCustomize));
    this.ON_SELECTION_CHANGED("ResourceComboBox", new System.Windows.Controls.SelectionChangedEventHandler(this.OnSourceSelectionChanged));
    this.ON_SELECTION_CHANGED("DestinationComboBox", new System.Windows.Controls.SelectionChangedEventHandler(this.OnTargetSelectionChanged));
    this.ON_SELECTION_CHANGED("ProfileComboBox", new System.Windows.Controls.SelectionChangedEventHandler(this.OnProfileSelectionChanged));
    // Each label, tooltip and toggle text is loaded by numeric string ID and applied to the
    // element with that name; str is only a reused temporary.
    str = this.LoadResString(1707);
    this.ON_BLOCK_TEXT("Resource", str);
    str = this.LoadResString(1719);
    this.ON_BLOCK_TEXT("CloneMode", str);
    str = this.LoadResString(1708);
    this.ON_BLOCK_TEXT("Destination1", str);
    str = this.LoadResString(1709);
    this.ON_BLOCK_TEXT("Profile", str);
    str = this.LoadResString(1701);
    this.ON_BTN_TOOLTIP("ImageBtn", str);
    str = this.LoadResString(1700);
    this.ON_BTN_TOOLTIP("BrowserBtn_Resource", str);
    str = this.LoadResString(1702);
    this.ON_BTN_TOOLTIP("TargetBtn", str);
    str = this.LoadResString(1703);
    this.ON_BTN_TOOLTIP("ResetBtn", str);
    str = this.LoadResString(1704);
    this.ON_TOGGLE_BTN_TEXT("EntireDisc", str);
    str = this.LoadResString(1705);
    this.ON_TOGGLE_BTN_TEXT("MainMovie", str);
    str = this.LoadResString(1706);
    this.ON_TOGGLE_BTN_TEXT("Customize", str);
    return true;
  }

  protected void OnDeviceListFrameContentRender(object sender, EventArgs args)
  {
    // Paints the device list frame into the DeviceReflection rectangle through the
    // FrameReflectionBrush visual brush.
    this.FillRectangleWithVisualBrush("DeviceReflection", "FrameReflectionBrush", (Visual) this.m_pDeviceListFrame);
  }

  public override void ShowDeviceSelectedGrid()
  {
    // Each call disposes any earlier selected-device grid and builds a new one, then places it in
    // m_pDeviceListFrame; ShowDeviceListGrid puts its own grid in that same frame.
    IDisposable pOldGrid = (IDisposable) this.m_pDeviceSelectedGrid;
    if (pOldGrid != null)
      pOldGrid.Dispose();
    this.m_pDeviceSelectedGrid = (CDeviceSelectedGrid) null;
    if (this.m_pDeviceSelectedGrid == null)
      this.m_pDeviceSelectedGrid = new CDeviceSelectedGrid("DeviceSelectedGrid");
    this.SetFrameContent(this.m_pDeviceListFrame, (object) this.m_pDeviceSelectedGrid);
  }

  public override void ShowDeviceListGrid()
  {
    IDisposable pOldGrid = (IDisposable) this.m_pDeviceListGrid;
    if (pOldGrid != null)
      pOldGrid.Dispose();
    this.m_pDeviceListGrid = (CDeviceListGrid) null;
    if (this.m_pDeviceListGrid == null)
      this.m_pDeviceListGrid = new CDeviceListGrid("DeviceListGrid");
    this.SetFrameContent(this.m_pDeviceListFrame, (object) this.m_pDeviceListGrid);
  }

  public override unsafe void ScheduleBeginBurn()
  {
    // The schedule flag is cleared before the checks, so it is cleared even when no burn is
    // started; the status bar's scheduled burn starts only when no job runs and the status bar
    // exists.
    Module1.SetSchedule(Module1.GetMainDataMgr(), false);
    if (Module1.IsJobRunning(Module1.GetMainDataMgr()) != 0 || CGridMgr.mainGrid.StatusBarGrid == null)
      return;
    CGridMgr.mainGrid.StatusBarGrid.Scheduleburn();
  }

  public unsafe void OnAddImage(object sender, RoutedEventArgs args)
  {
    // A 0 from AddDVDImage ends the handler with nothing refreshed; otherwise the image is loaded
    // and the source list rebuilt.
    if (Module1.AddDVDImage(Module1.GetMainDataMgr(), (IMessageDefine*) this.m_pMsg) == 0)
      return;
    this.LoadImageInVD();
    this.UpdateSourceCombox();
  }

  public unsafe void OnTargetBrowse(object sender, RoutedEventArgs args)
  {
    // A 0 from BrowseDVDTarget leaves profiles and targets untouched.
    if (Module1.BrowseDVDTarget(Module1.GetMainDataMgr(), 0) == 0)
      return;
    this.SetDefSelProfile();
    this.UpdateDestCombox();
  }

  public unsafe void OnReset(object sender, RoutedEventArgs args)
  {
    // Reapplies the scope already stored, which re-syncs the tree and the fit flag, and only then
    // resets the preview.
    this.ScopeTypeChanged(Module1.GetDVDScope(Module1.GetMainDataMgr()));
    Module1.ResetDVDPreview(Module1.GetMainDataMgr());
  }

  public void OnEntireDisc(object sender, RoutedEventArgs args)
  {
    this.ScopeTypeChanged(1150U);
  }

  public void OnMainMovie(object sender, RoutedEventArgs args)
  {
    this.ScopeTypeChanged(1151U);
  }

  public void OnCustomize(object sender, RoutedEventArgs args)
  {
    this.ScopeTypeChanged(1152U);
  }

  public unsafe void UpdateSourceCombox()
  {
    // The combo is emptied before ListDVDSources runs with m_pMsg; no items are added directly in
    // this method.
    this.m_pSourceComb.Items.Clear();
    Module1.ListDVDSources(Module1.GetMainDataMgr(), (IMessageDefine*) this.m_pMsg);
    // Whenever the source list is rebuilt, the FitOneDiscOffset slot is zeroed whatever the output
    // mode; the mode-4 and mode-6 slots keep their values.
    CBackupMgr* backupMgrPtr = *(CBackupMgr**) Module1.GetMainDataMgr();
    *(int*) ((byte*) backupMgrPtr + FitOneDiscOffset) = 0;
  }

  public void SelectHDSource()
  {
    ComboBoxItem comboBoxItem = (ComboBoxItem) null;
    // Items are matched by the hash code of their DataContext, used as an item ID across this
    // grid; for a boxed int that hash equals the int. If no item has ID 24, the loop ends with
    // index equal to Count, and that value is assigned.
    int count = this.m_pSourceComb.Items.Count;
    int index;
    for (index = 0; index < count; ++index)
    {
      comboBoxItem = (ComboBoxItem) this.m_pSourceComb.Items.GetItemAt(index);
      if (comboBoxItem.DataContext.GetHashCode() == 24)
        break;
    }
    this.m_pSourceComb.SelectedIndex = index;
    this.m_nCurSrcSel = index;
  }

  public void SelectSourceIndex(int nId)
  {
    // m_bSourceSelChange stays false only for this assignment and is set true again after it.
    this.m_bSourceSelChange = false;
    this.m_pSourceComb.SelectedIndex = nId;
    this.m_nCurSrcSel = nId;
    this.m_bSourceSelChange = true;
  }

  public void SelectDestIndex(int nId)
  {
    this.m_pTargetComb.SelectedIndex = nId;
  }

  public void SelectProfileIndex(int nId)
  {
    this.m_pProfileComb.SelectedIndex = nId;
  }

  public int GetDestComboNums()
  {
    return this.m_pTargetComb.Items.Count;
  }

  public unsafe void SetDefSelProfile()
  {
    // Returns without changing any profile when the combo is missing or has no selection.
    if ((object) this.m_pProfileComb == null || this.m_pProfileComb.SelectedIndex == -1 || this.m_pProfileComb.SelectedItem == null)
      return;
    ComboBoxItem comboBoxItem = (ComboBoxItem) this.m_pProfileComb.SelectedItem;
    int hashCode = comboBoxItem.DataContext.GetHashCode();
    // Reads an int at byte 8 of the main data manager and adds 28 to it for GetProfileCount;
    // GetProfile below gets the same int plus 24.
    int nCount = (int) Module1.GetProfileCount(*(int*) ((IntPtr) Module1.GetMainDataMgr() + 8) + 28);
    CIMCProfile* pProfile = (CIMCProfile*) null;
    for (int index = 0; index < nCount; ++index)
    {
      pProfile = Module1.GetProfile(*(int*) ((IntPtr) Module1.GetMainDataMgr() + 8) + 24, index);
      if (pProfile != null)
      {
        // The selected item's ID is compared with the loop position, so exactly the profile at
        // that position is selected and every other one is cleared; for example, ID 2 among five
        // profiles selects only index 2.
        if (hashCode == index)
          Module1.SelectProfile(pProfile, true);
        else
          Module1.SelectProfile(pProfile, false);
      }
    }
  }

  public unsafe void UpdateBurningType()
  {
    if ((object) this.m_pProfileComb == null || this.m_pProfileComb.SelectedIndex == -1 || this.m_pProfileComb.SelectedItem == null)
      return;
    ComboBoxItem comboBoxItem = (ComboBoxItem) this.m_pProfileComb.SelectedItem;
    int hashCode = comboBoxItem.DataContext.GetHashCode();
    // Stores the selected item's ID as the profile ID with true; returns early on no selection, as
    // SetDefSelProfile does.
    Module1.SetProfileId(Module1.GetMainDataMgr(), hashCode, true);
  }

  public unsafe void GetDestSelComboInfo(int* pIndex, int* pData)
  {
    // Either pointer may be null and is then skipped; writing pData needs a selected target item,
    // since its DataContext is read without a check.
    if (pIndex != null)
      *pIndex = this.m_pTargetComb.SelectedIndex;
    if (pData == null)
      return;
    ComboBoxItem comboBoxItem = (ComboBoxItem) this.m_pTargetComb.SelectedItem;
    *pData = comboBoxItem.DataContext.GetHashCode();
  }

  public unsafe void StopBurn()
  {
    // The source list is refreshed only when StopJob reports true.
    if (!Module1.StopJob(Module1.GetMainDataMgr()))
      return;
    this.RefreshSourceList();
  }

  /// <summary>
  /// Keeps each title's check box in step with the scope: 1150 is entire disc, 1151 main movie,
  /// 1152 customize. When the disc has a menu, tree row 0 is the menu and title rows start at 1
  /// (nFirstTitleRow).
  /// </summary>
  public unsafe void UpdateTreeListTitle()
  {
    // Starts at the enum's zero value and changes only for the three scopes handled below.
    CheckState checkState = new CheckState();
    bool bKeepMenu = false;
    TreeListViewItem parent = (TreeListViewItem) null;
    // With an empty tree nothing is applied, including ApplyDVDTitleStates at the end.
    if (this.m_pTreeListView.Items.Count <= 0)
      return;
    int nTitleCount = Module1.GetDVDTitleCount(Module1.GetMainDataMgr());
    int nFirstTitleRow = 0;
    bool bMenuChecked = false;
    bool bMenuEnabled = false;
    if (this.m_bHasMenu)
    {
      nFirstTitleRow = 1;
      switch (Module1.GetDVDScope(Module1.GetMainDataMgr()))
      {
        case 1150U:
          checkState = CheckState.Checked;
          bKeepMenu = true;
          break;
        case 1151U:
          checkState = CheckState.Indeterminate;
          bKeepMenu = false;
          break;
        case 1152U:
          checkState = CheckState.Unchecked;
          bKeepMenu = false;
          break;
      }
      // Turns the scope's state into the menu row's check box: entire disc is checked and locked,
      // main movie is unchecked and locked, customize is unchecked and editable.
      switch (checkState)
      {
        case CheckState.Unchecked:
          bMenuChecked = false;
          bMenuEnabled = true;
          break;
        case CheckState.Checked:
          bMenuChecked = true;
          bMenuEnabled = false;
          break;
        case CheckState.Indeterminate:
          bMenuChecked = false;
          bMenuEnabled = false;
          break;
      }
      // If CanKeepDVDMenu returns 0, the menu row is forced off and locked in every scope.
      if (Module1.CanKeepDVDMenu(Module1.GetMainDataMgr()) == 0)
      {
        bMenuChecked = false;
        bKeepMenu = false;
        bMenuEnabled = false;
      }
      parent = (TreeListViewItem) this.m_pTreeListView.Items[0];
      ((ConvertDVDTreeListViewItemData) ((HeaderedItemsControl) parent).Header).CheckedBtn.IsChecked = bMenuChecked;
      ((ConvertDVDTreeListViewItemData) ((HeaderedItemsControl) parent).Header).CheckedBtn.IsEnabled = bMenuEnabled;
      // The keep-menu setting is stored before ApplyDVDMenu applies it.
      Module1.KeepDVDMenu(Module1.GetMainDataMgr(), bKeepMenu);
      Module1.ApplyDVDMenu(Module1.GetMainDataMgr());
    }
    for (int nTitle = 0; nTitle < nTitleCount; ++nTitle)
    {
      // Titles for which IsDVDTitleEmpty returns nonzero keep their current row state. The title
      // number passed is 1-based (nTitle + 1).
      if (Module1.IsDVDTitleEmpty(Module1.GetMainDataMgr(), (uint) (nTitle + 1)) != 0)
        continue;
      // GetDVDTitleState takes the 0-based nTitle. Unchecked gives an editable unchecked box,
      // Indeterminate an unchecked locked one, Checked a checked locked one, and any other value a
      // checked editable one.
      CheckState nState = Module1.GetDVDTitleState(Module1.GetMainDataMgr(), nTitle);
      bool bTitleChecked;
      bool bTitleEnabled;
      switch (nState)
      {
        case CheckState.Unchecked:
          bTitleChecked = false;
          bTitleEnabled = true;
          break;
        case CheckState.Indeterminate:
          bTitleChecked = false;
          bTitleEnabled = false;
          break;
        case CheckState.Checked:
          bTitleChecked = true;
          bTitleEnabled = false;
          break;
        default:
          bTitleChecked = true;
          bTitleEnabled = true;
          break;
      }
      // Rows are offset by the menu row; for example, with a menu, title 0 is row 1. The tree
      // needs at least nTitleCount plus nFirstTitleRow rows.
      TreeListViewItem pTitleRow = (TreeListViewItem) this.m_pTreeListView.Items[nTitle + nFirstTitleRow];
      ((ConvertDVDTreeListViewItemData) ((HeaderedItemsControl) pTitleRow).Header).CheckedBtn.IsChecked = bTitleChecked;
      ((ConvertDVDTreeListViewItemData) ((HeaderedItemsControl) pTitleRow).Header).CheckedBtn.IsEnabled = bTitleEnabled;
      // The property button is enabled for every title in entire-disc scope, only for checked
      // titles in main-movie scope, and for none in customize; any other scope leaves it as it
      // was.
      if (1150U == Module1.GetDVDScope(Module1.GetMainDataMgr()))
        ((ConvertDVDTreeListViewItemData) ((HeaderedItemsControl) pTitleRow).Header).PropertyBtn.IsEnabled = true;
      else if (1151U == Module1.GetDVDScope(Module1.GetMainDataMgr()))
      {
        if (bTitleChecked)
          ((ConvertDVDTreeListViewItemData) ((HeaderedItemsControl) pTitleRow).Header).PropertyBtn.IsEnabled = true;
        else
          ((ConvertDVDTreeListViewItemData) ((HeaderedItemsControl) pTitleRow).Header).PropertyBtn.IsEnabled = false;
      }
      else if (1152U == Module1.GetDVDScope(Module1.GetMainDataMgr()))
        ((ConvertDVDTreeListViewItemData) ((HeaderedItemsControl) pTitleRow).Header).PropertyBtn.IsEnabled = false;
      // Each chapter row copies its title's checked and enabled state.
      int count = ((ItemsControl) pTitleRow).Items.Count;
      for (int index3 = 0; index3 < count; ++index3)
      {
        TreeListViewItem pChapterRow = (TreeListViewItem) ((ItemsControl) pTitleRow).Items[index3];
        ((ConvertDVDTreeListViewItemData) ((HeaderedItemsControl) pChapterRow).Header).CheckedBtn.IsChecked = bTitleChecked;
        ((ConvertDVDTreeListViewItemData) ((HeaderedItemsControl) pChapterRow).Header).CheckedBtn.IsEnabled = bTitleEnabled;
      }
    }
    // Title states are applied once, after every row has been updated.
    Module1.ApplyDVDTitleStates(Module1.GetMainDataMgr());
  }

  public int GetProfileId()
  {
    // Needs a selected profile item; unlike SetDefSelProfile, there is no null check here.
    ComboBoxItem comboBoxItem = (ComboBoxItem) this.m_pProfileComb.SelectedItem;
    int hashCode = comboBoxItem.DataContext.GetHashCode();
    return hashCode;
  }

  /// <summary>
  /// Writes the flag into the slot for the current output mode. Modes with no slot only get the
  /// quality update. Modes 3 and 6 additionally call UpdateOutputFiles before PlanOutputSize runs.
  /// </summary>
  public unsafe void Fit2OneDisc(int bFitOneDisc)
  {
    CBackupMgr* backupMgrPtr = *(CBackupMgr**) Module1.GetMainDataMgr();
    int nOutputMode = *(int*) ((byte*) backupMgrPtr + OutputModeOffset);
    switch (nOutputMode)
    {
      case 0:
      case 22:
        *(int*) ((byte*) backupMgrPtr + FitOneDiscOffset) = bFitOneDisc;
        break;
      case 3:
      case 4:
        *(int*) ((byte*) backupMgrPtr + FitOneDiscOffsetMode4) = bFitOneDisc;
        break;
      case 6:
        *(int*) ((byte*) backupMgrPtr + FitOneDiscOffsetMode6) = bFitOneDisc;
        break;
    }
    // A zero flag hides the quality level on every top-level tree row, while a nonzero flag calls
    // UpdateQualityLevel.
    if (bFitOneDisc == 0)
      this.ResetQualityLevel();
    else
      this.UpdateQualityLevel();
    if (nOutputMode == 3 || nOutputMode == 6)
      Module1.UpdateOutputFiles(backupMgrPtr);
    // PlanOutputSize always runs last, after the slot write and any UpdateOutputFiles call.
    Module1.PlanOutputSize(backupMgrPtr);
  }

  public void EnableAddTarBtn(int flag)
  {
    // Looks up TargetBtn again on every call and keeps it in the field; if it is missing, the
    // method returns with the field null.
    this.m_pAddTarBtn = (Button) this.m_pGrid.FindName("TargetBtn");
    if (this.m_pAddTarBtn == null)
      return;
    this.m_pAddTarBtn.IsEnabled = flag != 0;
  }

  protected unsafe void ResetFit2OneDisc()
  {
    // Works out the flag from the current state and passes it to Fit2OneDisc, which writes it back
    // into the slot for the mode.
    int bFitOneDisc = 0;
    CBackupMgr* backupMgrPtr = *(CBackupMgr**) Module1.GetMainDataMgr();
    uint nOutputMode = (uint) *(int*) ((byte*) backupMgrPtr + OutputModeOffset);
    int nTargetSize = *(int*) ((byte*) backupMgrPtr + TargetSizeOffset);
    int nTargetType;
    // The target size maps to a type: 8500 gives 1504, 4850 gives 1300, and anything else gives
    // 1299.
    if (nTargetSize == 8500)
      nTargetType = 1504;
    else if (nTargetSize == 4850)
      nTargetType = 1300;
    else
      nTargetType = 1299;
    switch ((int) nOutputMode)
    {
      case 0:
      case 22:
        // In modes 0 and 22 only type 1504, that is a target size of 8500, forces the flag off
        // here. For example, mode 0 with target 4850 gives 1300 and goes on to the IsSrcLess
        // check.
        if (nTargetType != 1299 && nTargetType != 1300)
        {
          bFitOneDisc = 0;
          break;
        }
        // When the source already counts as less, the flag is forced to 0; otherwise the stored
        // slot value is kept.
        if (this.IsSrcLess(nOutputMode) != 0)
        {
          bFitOneDisc = 0;
          break;
        }
        bFitOneDisc = *(int*) ((byte*) backupMgrPtr + FitOneDiscOffset);
        break;
      case 3:
      case 4:
        if (this.IsSrcLess(nOutputMode) != 0)
        {
          bFitOneDisc = 0;
          break;
        }
        bFitOneDisc = *(int*) ((byte*) backupMgrPtr + FitOneDiscOffsetMode4);
        break;
      case 6:
        if (this.IsSrcLess(nOutputMode) != 0)
        {
          bFitOneDisc = 0;
          break;
        }
        bFitOneDisc = *(int*) ((byte*) backupMgrPtr + FitOneDiscOffsetMode6);
        break;
      // Output modes without a slot always get 0.
      default:
        bFitOneDisc = 0;
        break;
    }
    this.Fit2OneDisc(bFitOneDisc);
  }

  protected unsafe int IsSrcLess(uint nOutputMode)
  {
    int bSrcLess = 0;
    CBackupMgr* backupMgrPtr = *(CBackupMgr**) Module1.GetMainDataMgr();
    int mode = *(int*) ((byte*) backupMgrPtr + OutputModeOffset);
    int nTargetSize = *(int*) ((byte*) backupMgrPtr + TargetSizeOffset);
    // PlanOutputSize runs before the size query, presumably so the GetDiscSize, GetDiscCount and
    // GetDiscUsedSize values reflect the current settings.
    Module1.PlanOutputSize(backupMgrPtr);
    int nDiscSize = Module1.GetDiscSize(Module1.GetMainDataMgr());
    int nDiscCount = Module1.GetDiscCount(Module1.GetMainDataMgr());
    // The used size of disc number nDiscCount is taken as the last disc's share of the total.
    int nLastDiscSize = Module1.GetDiscUsedSize(Module1.GetMainDataMgr(), nDiscCount);
    // Total size = GetDiscSize × (GetDiscCount − 1) + GetDiscUsedSize. For example, 4000, 2 and 500
    // give 4500, which is below a 4850 target, so the source counts as fitting.
    int nTotalSize = nDiscSize * (nDiscCount - 1) + nLastDiscSize;
    // A total equal to the target still counts as fitting.
    if (nTotalSize <= nTargetSize)
    {
      this.m_bEnableFitToOneBtn = false;
      bSrcLess = 1;
    }
    else
    {
      switch (mode)
      {
        case 3:
        case 4:
        case 6:
          if (nDiscSize == 0 && Module1.IsDVDSourceOpen(backupMgrPtr) != 0)
          {
            bSrcLess = 1;
            break;
          }
          // The source counts as less only if the total is smaller than a single GetDiscSize unit. A
          // first unit of 0 with IsDVDSourceOpen nonzero also counts as less.
          bSrcLess = nTotalSize < Module1.GetDiscSize(Module1.GetMainDataMgr()) ? 1 : 0;
          break;
        default:
          // In modes other than 3, 4 and 6, an oversize source never counts as less, and the
          // fit-to-one button is enabled.
          this.m_bEnableFitToOneBtn = true;
          bSrcLess = 0;
          break;
      }
    }
    return bSrcLess;
  }

  protected unsafe void ResetQualityLevel()
  {
    CBackupMgr* backupMgrPtr = *(CBackupMgr**) Module1.GetMainDataMgr();
    Module1.GetDVDMgr(backupMgrPtr);
    // A null tree returns early; otherwise each non-null top-level row, including any menu row,
    // has its quality level hidden, and chapter rows are left alone.
    if (this.m_pTreeListView == null)
      return;
    int count = this.m_pTreeListView.Items.Count;
    for (int index = 0; index < count; ++index)
    {
      TreeListViewItem parent = (TreeListViewItem) this.m_pTreeListView.Items[index];
      if (parent != null)
        ((ConvertDVDTreeListViewItemData) ((HeaderedItemsControl) parent).Header).QualityLevel.Visibility = Visibility.Hidden;
    }
  }

  protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
  {
    if (bDisposing)
    {
      // The message is released inside try so that base.Dispose(true) runs even if the release
      // throws; when bDisposing is false, only the base is disposed and m_pMsg is left in place.
      try
      {
        this.ReleaseMessage();
      }
      finally
      {
        base.Dispose(true);
      }
    }
    else
      base.Dispose(false);
  }
}
