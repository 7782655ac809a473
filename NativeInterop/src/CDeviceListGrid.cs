/*
 * Builds and drives a strip of device radio buttons in a WPF grid, six shown at a time out of the
 * shared device table CGridMgr.deviceBtnStyleID2Name. The two arrow handlers scroll by removing a
 * button at one end and creating the neighbouring table entry at the other, with
 * m_nFistrVisibleBtn tracking the window. Checking a button maps its name back to a table entry,
 * updates a caption, and through SetPortableDeviceType stores the sub-task in this object and in
 * the native app object, then refreshes the matching conversion page. A newly created button is
 * checked when it matches the current sub-task, so the selection survives scrolling.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using WPFHelper;

/// <summary>
/// Pairs a sub-task id with the name device buttons are built from: CreateDeviceBtn names a button
/// Name + "_Btn", and OnPortableDevice and CheckDeviceBtn find the entry again by comparing names,
/// where the first entry with a matching name wins.
/// </summary>
internal class StyleID2Name
{
    private SubTask_Type id;

    private string name;

    public StyleID2Name(SubTask_Type _id, string _name)
    {
        this.id = _id;
        this.name = _name;
    }

    public SubTask_Type Id
    {
        get
        {
            return this.id;
        }
    }

    public string Name
    {
        get
        {
            return this.name;
        }
    }
}
internal partial class CDeviceListGrid : CGridWrapper
{
    // Fields

    public SubTask_Type m_eSubTaskType;

    /// <summary>
    /// Index into the device table of the leftmost of the six visible device buttons; the scroll
    /// handlers keep it between 2 and m_nDeviceCount - 6 (0 on the disc utility strip, which never
    /// scrolls).
    /// </summary>
    public int m_nFistrVisibleBtn;

    /// <summary>
    /// Table index, not panel position, of the entry whose button was last checked;
    /// OnPortableDevice sets it on a name match and leaves it unchanged when no entry matches.
    /// </summary>
    public int m_nSelectVisibleBtn;

    /// <summary>
    /// Panel named DeviceList holding the buttons in display order; the scroll handlers treat child
    /// 0 as the leftmost and child 5 as the rightmost.
    /// </summary>
    private StackPanel m_devicePanel;

    /// <summary>
    /// Sub-task in force before the last change; SetPortableDeviceType updates it only when the new
    /// type lies between OneClickCopy and Erase in enum order, so other picks leave it as it was.
    /// </summary>
    private SubTask_Type m_ePreSubTaskType;

    private Storyboard m_mouseLeaveStoryboard;

    /// <summary>
    /// Brings later table entries into view; OnBack hides it once the last entry is shown and
    /// OnForward shows it again.
    /// </summary>
    private Button m_backwardBtn;

    /// <summary>
    /// Brings earlier table entries into view, down to index 2; OnForward hides it at that floor
    /// and OnBack shows it again.
    /// </summary>
    private Button m_foewardBtn;

    private int m_nDeviceCount;

    public unsafe CDeviceListGrid(string pStrName) : base(pStrName, Module1.AfxGetResourceHandle())
    {
        // If any step below throws, the finally block disposes the base grid before the exception
        // leaves the constructor; FindName returns null for a missing element, so a missing arrow
        // button fails at its ToolTip assignment.
        bool success = false;
        try
        {
            // Both start at One Click Copy, so CheckDeviceBtn checks that entry's button if it is
            // created before any other pick.
            this.m_eSubTaskType = SubTask_Type.OneClickCopy;
            this.m_ePreSubTaskType = SubTask_Type.OneClickCopy;
            // Upper bound for scrolling; OnBack stops once first visible + 6 reaches this count.
            // The count is the device list's (at most 13 entries), so OnBack never reads past it.
            this.m_nDeviceCount = CGridMgr.deviceBtnStyleID2Name.Count;

            // Starts the strip on the last six templates, e.g. 13 templates gives a first visible
            // index of 7; never below 2, the lowest index OnForward allows.
            Module1.startIndex = Math.Max(CGridMgr.deviceBtnDataTemplate.Count - 6, 2);
            this.m_nFistrVisibleBtn = Module1.startIndex;

            this.m_devicePanel = (StackPanel)base.m_pGrid.FindName("DeviceList");
            this.m_backwardBtn = (Button)base.m_pGrid.FindName("BackwardBtn");
            this.m_backwardBtn.ToolTip = base.LoadResString(1713);
            this.m_foewardBtn = (Button)base.m_pGrid.FindName("FoewardBtn");
            this.m_foewardBtn.ToolTip = base.LoadResString(1714);
            InitDeviceList();
            success = true;
        }
        finally
        {
            if (!success)
            {
                base.Dispose(true);
            }
        }
    }

    private void Cleanup()
    {
    }

    public SubTask_Type SubTaskType
    {
        get
        {
            return this.m_eSubTaskType;
        }
    }

    public SubTask_Type PreSubTaskType
    {
        get
        {
            return this.m_ePreSubTaskType;
        }
    }

    public int DeviceCount
    {
        get
        {
            return this.m_nDeviceCount;
        }
    }

    public StackPanel DevicePanel
    {
        get
        {
            return this.m_devicePanel;
        }
    }

    /// <summary>
    /// Merges five of the shared resource dictionaries, picked by their index in
    /// CGridMgr.resources, into this grid so the styles and templates its markup uses can resolve.
    /// </summary>
    protected override bool PrepareResource()
    {
        base.AddMergedResource(CGridMgr.resources[0]);
        base.AddMergedResource(CGridMgr.resources[5]);
        base.AddMergedResource(CGridMgr.resources[1]);
        base.AddMergedResource(CGridMgr.resources[4]);
        base.AddMergedResource(CGridMgr.resources[14]);
        return true;
    }

    /// <summary>
    /// Hooks the Loaded event and the two arrow buttons by their markup names, so these strings
    /// must match the names in the grid's markup, FoewardBtn spelling included.
    /// </summary>
    protected override bool PrepareEventHanlder()
    {
        base.ON_LOADED(new RoutedEventHandler(this.OnLoaded));
        base.ON_BTN_CLICK("BackwardBtn", new RoutedEventHandler(this.OnBack));
        base.ON_BTN_CLICK("FoewardBtn", new RoutedEventHandler(this.OnForward));
        return true;
    }

    protected void OnLoaded(object sender, RoutedEventArgs args)
    {
    }

    /// <summary>
    /// Moves the window one entry toward the end of the table. Example with 13 entries and first
    /// visible 5: the leftmost button goes, entry 11 is appended, first visible becomes 6 and the
    /// arrow stays; on the next click entry 12 is appended, first visible becomes 7, and since 7 +
    /// 6 equals 13 the arrow is hidden.
    /// </summary>
    protected void OnBack(object sender, RoutedEventArgs args)
    {
        StyleID2Name styleID2Name = null;
        // Six buttons are visible; with 13 devices scrolling stops once the first visible index
        // reaches 7.
        if (this.m_nFistrVisibleBtn + 6 >= this.m_nDeviceCount)
        {
            return;
        }
        // Removing first keeps the panel at six children after the append below.
        this.m_devicePanel.Children.RemoveAt(0);

        // Entry first visible + 6 is the one just past the right end; the guard above keeps it
        // below the count.
        styleID2Name = (StyleID2Name)CGridMgr.deviceBtnStyleID2Name[this.m_nFistrVisibleBtn + 6];
        this.CreateDeviceBtn(styleID2Name, false);
        this.m_nFistrVisibleBtn = this.m_nFistrVisibleBtn + 1;
        if (this.m_nFistrVisibleBtn + 6 == this.m_nDeviceCount)
        {
            this.m_backwardBtn.Visibility = Visibility.Hidden;
        }

        // There is now at least one earlier entry to return to.
        this.m_foewardBtn.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// Moves the window one entry toward the start, mirroring OnBack. Example with first visible 3:
    /// child 5 is removed, first visible becomes 2, entry 2 is inserted at the front, and the arrow
    /// hides because 2 is the floor, so entries 0 and 1 never scroll in.
    /// </summary>
    protected void OnForward(object sender, RoutedEventArgs args)
    {
        StyleID2Name styleID2Name = null;
        if (this.m_nFistrVisibleBtn <= 2)
        {
            return;
        }
        // Needs six children in the panel; with fewer, RemoveAt(5) throws
        // ArgumentOutOfRangeException.
        this.m_devicePanel.Children.RemoveAt(5);
        // Decrementing before the lookup makes the inserted button the new leftmost entry.
        this.m_nFistrVisibleBtn = this.m_nFistrVisibleBtn - 1;
        styleID2Name = (StyleID2Name)CGridMgr.deviceBtnStyleID2Name[this.m_nFistrVisibleBtn];
        this.CreateDeviceBtn(styleID2Name, true);
        if (this.m_nFistrVisibleBtn == 2)
        {
            this.m_foewardBtn.Visibility = Visibility.Hidden;
        }
        this.m_backwardBtn.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// Sets the same sub-task OnPortableDevice has just stored, then switches the disc utility page
    /// to One Click Copy.
    /// </summary>
    protected void OnOneClickCopy(object sender, RoutedEventArgs args)
    {
        this.m_eSubTaskType = SubTask_Type.OneClickCopy;
        CGridMgr.mainGrid._DiscUtilityGrid.SwitchToOneClickCopy();
    }

    protected void OnEraseDisc(object sender, RoutedEventArgs args)
    {
        this.m_eSubTaskType = SubTask_Type.Erase;
        CGridMgr.mainGrid._DiscUtilityGrid.SwitchToEraseDisc();
    }

    /// <summary>
    /// Attached only when the current task is BACKUP; like OnPSP, it filters the copy to go list by
    /// a fixed code.
    /// </summary>
    protected void OnIPod(object sender, RoutedEventArgs args)
    {
        CGridMgr.mainGrid.CopyToGoGrid.FilterType(0);
    }

    protected void OnPSP(object sender, RoutedEventArgs args)
    {
        CGridMgr.mainGrid.CopyToGoGrid.FilterType(1);
    }

    /// <summary>
    /// Checked handler for every device button: finds the table entry whose name matches the
    /// button's, records its index, sets the ConvertToXXX caption for the current task, and passes
    /// the entry's sub-task to SetPortableDeviceType. Sources other than a RadioButton are ignored.
    /// </summary>
    protected unsafe void OnPortableDevice(object sender, RoutedEventArgs args)
    {
        string name = null;
        int nEntry = 0;
        SubTask_Type type = SubTask_Type.OneClickCopy;
        TextBlock textBlock = null;
        StyleID2Name styleID2Name = null;

        if (args.Source.GetType() == typeof(RadioButton))
        {
            RadioButton radioButton = (RadioButton)args.Source;
            name = radioButton.Name;
            if (name == null)
            {
                return;
            }

            // Cuts at the last underscore, e.g. "A_B_Btn" gives "A_B", so names with inner
            // underscores still match; CreateDeviceBtn always supplies that underscore, without
            // which Substring(0, -1) would throw.
            int index = name.LastIndexOf('_');
            name = name.Substring(0, index);

            textBlock = (TextBlock)base.m_pGrid.FindName("ConvertToXXX");
            // Stays Unknown when no name matches; SetPortableDeviceType still runs with it and
            // takes its default branch.
            type = SubTask_Type.Unknown;
            for (nEntry = 0; nEntry < CGridMgr.deviceBtnStyleID2Name.Count; nEntry = nEntry + 1)
            {
                styleID2Name = (StyleID2Name)CGridMgr.deviceBtnStyleID2Name[nEntry];
                if (styleID2Name.Name == name)
                {
                    type = styleID2Name.Id;
                    this.m_nSelectVisibleBtn = nEntry;
                    break;
                }
            }
            // On COMPARISON only One Click Copy and Erase change the caption, each with a fixed
            // string; other types leave it as it was. BACKUP and every other task prefix the
            // device string with their own resource text.
            Task_Type eTaskType = ((CDVDCopyApp*)Module1.AfxGetApp())->m_eCurrentTaskType;
            if (eTaskType != Task_Type.COMPARISON)
            {
                if (eTaskType == Task_Type.BACKUP)
                {
                    textBlock.Text = base.LoadResString(1128) + GetPortableDeviceString(type);
                }
                else
                {
                    textBlock.Text = base.LoadResString(1060) + GetPortableDeviceString(type);
                }
            }
            else
            {
                SubTask_Type type1 = type;
                if (type1 != SubTask_Type.OneClickCopy)
                {
                    if (type1 == SubTask_Type.Erase)
                    {
                        textBlock.Text = base.LoadResString(1115);
                    }
                }
                else
                {
                    textBlock.Text = base.LoadResString(1114);
                }
            }

            this.SetPortableDeviceType(type);
        }
    }

    /// <summary>
    /// A device button clicked by the user (a re-check while the strip is built or scrolled raises
    /// no Click): after its Checked handlers ran, the page shows its "device selected" panel, whose
    /// More button brings the strip back.
    /// </summary>
    protected void OnDeviceBtnClick(object sender, RoutedEventArgs args)
    {
        CGridMgr.mainGrid.CurrentTaskGrid.ShowDeviceSelectedGrid();
    }

    protected void OnMouseEnter(object sender, MouseEventArgs args)
    {
        // Only device buttons animate; a null args returns before Source is read.
        if (args == null || args.Source.GetType() != typeof(RadioButton))
        {
            return;
        }
        this.AnimateDeviceBtn((RadioButton)args.Source, true);
    }

    protected void OnMouseLeave(object sender, MouseEventArgs args)
    {
        Type type = null;
        Type type1 = null;
        type = null;
        if (args == null)
        {
            return;
        }
        type1 = args.Source.GetType();
        type = typeof(RadioButton);
        if (type1 != type)
        {
            return;
        }
        this.AnimateDeviceBtn((RadioButton)args.Source, false);
    }

    /// <summary>
    /// A new storyboard each call replaces any running one on the same properties, since Begin
    /// hands off with SnapshotAndReplace by default, so quick enter and leave moves never fight.
    /// </summary>
    private void AnimateDeviceBtn(RadioButton deviceBtn, bool bMouseEnter)
    {
        Storyboard storyboard = null;
        DoubleAnimation scaleXAnimation = null;
        DoubleAnimation scaleYAnimation = null;
        // Grows the button's ScaleTransform (set in CreateDeviceBtn) to 1.15 on enter and back to
        // 1 on leave, from wherever the previous animation left it.
        double to = bMouseEnter ? 1.15 : 1.0;
        Duration duration = new Duration(TimeSpan.FromSeconds(0.2));
        storyboard = new Storyboard();
        scaleXAnimation = new DoubleAnimation(to, duration);
        scaleYAnimation = new DoubleAnimation(to, duration);
        // The path walks RenderTransform and then ScaleX on it, so it only resolves while
        // RenderTransform is a ScaleTransform, as CreateDeviceBtn sets.
        Storyboard.SetTargetProperty(scaleXAnimation, new PropertyPath("(0).(1)", UIElement.RenderTransformProperty, ScaleTransform.ScaleXProperty));
        Storyboard.SetTargetProperty(scaleYAnimation, new PropertyPath("(0).(1)", UIElement.RenderTransformProperty, ScaleTransform.ScaleYProperty));
        storyboard.Children.Add(scaleXAnimation);
        storyboard.Children.Add(scaleYAnimation);
        Storyboard.SetTarget(storyboard, deviceBtn);
        storyboard.Begin();
    }

    /// <summary>
    /// Stores the picked sub-task in m_eSubTaskType and in one of the native app object's per-task
    /// fields, then pushes it to the convert file, make ISO or AVCHD page when that is the current
    /// task. One Click Copy and Erase go to the DVD single layer field; PSP and iPod go to the DVD
    /// multiple layer field on BACKUP and to the file field otherwise; other listed types go to the
    /// file field, and any unlisted one, Unknown included, writes COPY there.
    /// </summary>
    private unsafe void SetPortableDeviceType(SubTask_Type styleID)
    {
        CDVDCopyApp* vDVDCopyAppPtr = (CDVDCopyApp*)Module1.AfxGetApp();
        SubTask_Type type = SubTask_Type.OneClickCopy;
        if (styleID < SubTask_Type.OneClickCopy || styleID > SubTask_Type.Erase)
        {
        }
        else
        {
            this.m_ePreSubTaskType = this.m_eSubTaskType;
        }
        // Set for every type, Unknown included, after the previous value has been saved above.
        this.m_eSubTaskType = styleID;
        type = styleID;
        switch (type)
        {
            case SubTask_Type.OneClickCopy:
                vDVDCopyAppPtr->m_eSubTaskDVD2SingleLayer = SubTask_Type.OneClickCopy;
                break;
            case SubTask_Type.Erase:
                vDVDCopyAppPtr->m_eSubTaskDVD2SingleLayer = SubTask_Type.Erase;
                break;
            case SubTask_Type.Zune:
                vDVDCopyAppPtr->m_eSubTaskFile2SingleLayer = SubTask_Type.Zune;
                break;
            case SubTask_Type.PSP:
                if (vDVDCopyAppPtr->m_eCurrentTaskType == Task_Type.BACKUP)
                {
                    vDVDCopyAppPtr->m_eSubTaskDVD2MultipleLayer = SubTask_Type.PSP;
                }
                else
                {
                    vDVDCopyAppPtr->m_eSubTaskFile2SingleLayer = SubTask_Type.PSP;
                }
                break;
            case SubTask_Type.GameBoy:
                vDVDCopyAppPtr->m_eSubTaskFile2SingleLayer = SubTask_Type.GameBoy;
                break;
            case SubTask_Type.Ipod:
                if (vDVDCopyAppPtr->m_eCurrentTaskType == Task_Type.BACKUP)
                {
                    vDVDCopyAppPtr->m_eSubTaskDVD2MultipleLayer = SubTask_Type.Ipod;
                }
                else
                {
                    vDVDCopyAppPtr->m_eSubTaskFile2SingleLayer = SubTask_Type.Ipod;
                }
                break;
            case SubTask_Type.CellPhone:
                vDVDCopyAppPtr->m_eSubTaskFile2SingleLayer = SubTask_Type.CellPhone;
                break;
            case SubTask_Type.iPhone:
                vDVDCopyAppPtr->m_eSubTaskFile2SingleLayer = SubTask_Type.iPhone;
                break;
            case SubTask_Type.Video:
                vDVDCopyAppPtr->m_eSubTaskFile2SingleLayer = SubTask_Type.Video;
                break;
            case SubTask_Type.Music:
                vDVDCopyAppPtr->m_eSubTaskFile2SingleLayer = SubTask_Type.Music;
                break;
            case SubTask_Type.AppleTV:
                vDVDCopyAppPtr->m_eSubTaskFile2SingleLayer = SubTask_Type.AppleTV;
                break;
            case SubTask_Type.DVD:
                vDVDCopyAppPtr->m_eSubTaskFile2SingleLayer = SubTask_Type.DVD;
                break;
            case SubTask_Type.AVCHD:
                vDVDCopyAppPtr->m_eSubTaskFile2SingleLayer = SubTask_Type.AVCHD;
                break;
            case SubTask_Type.VCD:
                vDVDCopyAppPtr->m_eSubTaskFile2SingleLayer = SubTask_Type.VCD;
                break;
            case SubTask_Type.DivX:
                vDVDCopyAppPtr->m_eSubTaskFile2SingleLayer = SubTask_Type.DivX;
                break;
            default:
                vDVDCopyAppPtr->m_eSubTaskFile2SingleLayer = SubTask_Type.COPY;
                break;
        }
        // Each branch passes 0 to EnableAddTarBtn for VCD and 1 otherwise, then copies the file
        // field into the page's own field before the page picks its default profile and refreshes.
        // The convert file branch runs only when its target is not fixed, the AVCHD branch only
        // when AVCHD conversion is enabled. For One Click Copy or Erase the file field is not
        // written above, so its earlier value is the one copied.
        if (Module1.IsConvertFileTargetFixed(vDVDCopyAppPtr) == 0 && vDVDCopyAppPtr->m_eCurrentTaskType == Task_Type.ConvertToXXX)
        {
            if (SubTask_Type.VCD == vDVDCopyAppPtr->m_eSubTaskFile2SingleLayer)
            {
                CGridMgr.mainGrid.ConvertFileGrid.EnableAddTarBtn(0);
            }
            else
            {
                CGridMgr.mainGrid.ConvertFileGrid.EnableAddTarBtn(1);
            }
            vDVDCopyAppPtr->m_eSubTask_ConvertFile = vDVDCopyAppPtr->m_eSubTaskFile2SingleLayer;
            CGridMgr.mainGrid.ConvertFileGrid.SetDefSelProfile();
            CGridMgr.mainGrid.ConvertFileGrid.UpdateAllInfo();
        }
        else if (vDVDCopyAppPtr->m_eCurrentTaskType == Task_Type.MAKEISO)
        {
            if (SubTask_Type.VCD == vDVDCopyAppPtr->m_eSubTaskFile2SingleLayer)
            {
                CGridMgr.mainGrid.ConvertDVDGrid.EnableAddTarBtn(0);
            }
            else
            {
                CGridMgr.mainGrid.ConvertDVDGrid.EnableAddTarBtn(1);
            }
            vDVDCopyAppPtr->m_eSubTask_MakeISO = vDVDCopyAppPtr->m_eSubTaskFile2SingleLayer;
            CGridMgr.mainGrid.ConvertDVDGrid.SetDefSelProfile();
            CGridMgr.mainGrid.ConvertDVDGrid.UpdateAllInfo(0);
        }
        else if (Module1.IsConvertAVCHDEnabled(vDVDCopyAppPtr) != 0 && vDVDCopyAppPtr->m_eCurrentTaskType == Task_Type.ConvertAVCHDToXXX)
        {
            if (SubTask_Type.VCD == vDVDCopyAppPtr->m_eSubTaskFile2SingleLayer)
            {
               CGridMgr.mainGrid._ConvertAVCHDGrid.EnableAddTarBtn(0);
            }
            else
            {
                CGridMgr.mainGrid._ConvertAVCHDGrid.EnableAddTarBtn(1);
            }
            vDVDCopyAppPtr->m_eSubTaskAVCHD2SingleLayer = vDVDCopyAppPtr->m_eSubTaskFile2SingleLayer;
            CGridMgr.mainGrid._ConvertAVCHDGrid.SetDefSelProfile();
            CGridMgr.mainGrid._ConvertAVCHDGrid.UpdateAllInfo(0);
        }
    }

    /// <summary>
    /// Creates the button for one table entry and adds it at either end of the panel. Checked
    /// handlers are attached in order, OnPortableDevice first and the per-type handler after it, so
    /// the per-type work sees the sub-task already stored. Because all handlers are attached before
    /// CheckDeviceBtn runs, a new button matching the current sub-task is checked and runs them
    /// again, SetPortableDeviceType included.
    /// </summary>
    private unsafe void CreateDeviceBtn(StyleID2Name styleId2Name, bool addToFront)
    {
        RadioButton radioButton = null;
        string name = null;
        string toolTip = null;

        radioButton = new RadioButton();

        name = styleId2Name.Name;
        // This suffix is what OnPortableDevice cuts off at the last underscore and CheckDeviceBtn
        // appends again when matching.
        name = name+"_Btn";
        radioButton.Name = name;

        Thickness margin = new Thickness(0, 5, 0, 0);
        radioButton.Margin = margin;

        Thickness borderThickness = new Thickness(1, 1, 1, 1);
        radioButton.BorderThickness = borderThickness;
        radioButton.HorizontalAlignment = HorizontalAlignment.Stretch;
        radioButton.VerticalAlignment = VerticalAlignment.Bottom;
        toolTip = GetPortableDeviceString(styleId2Name.Id);
        radioButton.ToolTip = toolTip;

        base.ON_TOGGLE_BTN_CHECKED(radioButton, new RoutedEventHandler(this.OnPortableDevice));
        // After OnPortableDevice has recorded the previous sub-task: One Click Copy and Erase (only
        // the disc utility strip shows entries 0 and 1) switch its sub-page, and on the copy to go
        // page iPod and PSP filter the video list.
        bool bCopyToGo = ((CDVDCopyApp*)Module1.AfxGetApp())->m_eCurrentTaskType == Task_Type.BACKUP;
        switch (styleId2Name.Id)
        {
            case SubTask_Type.OneClickCopy:
                base.ON_TOGGLE_BTN_CHECKED(radioButton, new RoutedEventHandler(this.OnOneClickCopy));
                break;
            case SubTask_Type.Erase:
                base.ON_TOGGLE_BTN_CHECKED(radioButton, new RoutedEventHandler(this.OnEraseDisc));
                break;
            case SubTask_Type.Ipod:
                if (bCopyToGo)
                {
                    base.ON_TOGGLE_BTN_CHECKED(radioButton, new RoutedEventHandler(this.OnIPod));
                }
                break;
            case SubTask_Type.PSP:
                if (bCopyToGo)
                {
                    base.ON_TOGGLE_BTN_CHECKED(radioButton, new RoutedEventHandler(this.OnPSP));
                }
                break;
        }
        base.ON_TOGGLE_BTN_CLICK(radioButton, new RoutedEventHandler(this.OnDeviceBtnClick));
        radioButton.MouseEnter += new MouseEventHandler(this.OnMouseEnter);
        radioButton.MouseLeave += new MouseEventHandler(this.OnMouseLeave);
        // The transform AnimateDeviceBtn scales, grown from the bottom centre.
        radioButton.RenderTransform = new ScaleTransform();
        radioButton.RenderTransformOrigin = new Point(0.5, 1);

        radioButton.Style = CGridMgr.deviceBtnStyle;
        // Looked up by the entry's sub-task id, not by its table position.
        radioButton.ContentTemplate = (DataTemplate)CGridMgr.deviceBtnDataTemplate[styleId2Name.Id];
        // One group across the panel, so checking a device unchecks the one checked before.
        radioButton.GroupName = "DeviceGroup";

        // OnForward inserts at the front as the new leftmost; OnBack appends as the new rightmost.
        if (addToFront)
        {
            this.m_devicePanel.Children.Insert(0, radioButton);
        }
        else
        {
            this.m_devicePanel.Children.Add(radioButton);
        }
        this.CheckDeviceBtn(radioButton);
    }

    /// <summary>
    /// Checks the button when some table entry carries the current sub-task and yields the same
    /// button name; entries with that id but another name are passed over and null entries skipped.
    /// Setting IsChecked raises Checked but not Click.
    /// </summary>
    private void CheckDeviceBtn(RadioButton deviceBtn)
    {
        int nEntry;
        StyleID2Name styleID2Name = null;
        string strBtnName = null;
        if (deviceBtn == null)
        {
            return;
        }
        for (nEntry = 0; nEntry < CGridMgr.deviceBtnStyleID2Name.Count; nEntry = nEntry + 1)
        {
            styleID2Name = (StyleID2Name)CGridMgr.deviceBtnStyleID2Name[nEntry];
            if (styleID2Name != null && styleID2Name.Id == this.m_eSubTaskType)
            {
                strBtnName = styleID2Name.Name + "_Btn";
                if (strBtnName.Equals(deviceBtn.Name))
                {
                    deviceBtn.IsChecked = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Cleanup holds nothing to release; the finally still hands disposal to the base grid if it
    /// throws.
    /// </summary>
    protected override void Dispose(bool bDisposing)
    {
        if (bDisposing)
        {
            try
            {
                this.Cleanup();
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
