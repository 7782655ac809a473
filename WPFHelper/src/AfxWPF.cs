/*
 * Loads Grid layouts written in XAML from a configured folder at runtime and hosts each one inside
 * a Grid subclass that derived views build on. The constructor parses the file through
 * WPFObjectCreator and adds the root Grid as a child. It then calls the PrepareResource and
 * PrepareEventHanlder hooks in that order. Most helpers look up named elements in the loaded
 * Grid's namescope and set content, images, brushes or text, or attach handlers, returning false
 * when the layout or the element is missing. WPFHelperSetting.xamlPath is static state that every
 * wrapper reads, so it must be set before the first wrapper is built.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Shapes;
using System.Windows.Resources;
using System.Windows.Markup;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Xml.Schema;
using System.Windows.Media;
using System.IO;

namespace WPFHelper
{
    /// <summary>
    /// Static settings shared by every wrapper in the process; the constructor, LoadXaml and
    /// LoadImageA all read xamlPath.
    /// </summary>
    public class WPFHelperSetting
    {
        /// <summary>
        /// Folder that holds layout files and images; it also becomes the base URI for relative
        /// references inside loaded XAML, with or without a trailing separator.
        /// </summary>
        public static string xamlPath = null;
        public static string exePathName = null;
        public static string xamlResPath = null;
        public static int encryptKey = 0;
    }
    /// <summary>
    /// Hosts a XAML layout as a child Grid and offers helpers that find named elements in it and
    /// wire them up; derived views fill in the PrepareResource and PrepareEventHanlder hooks.
    /// </summary>
    public class CGridWrapper : System.Windows.Controls.Grid, IDisposable
    {
        /// <summary>
        /// Root of the loaded layout and the namescope that every FindName call searches; it stays
        /// null when the layout file is missing, and then every name-based helper returns false.
        /// </summary>
        public Grid m_pGrid = null;
        /// <summary>
        /// Handle that LoadResString passes to CStringTable.LoadString; the wrapper stores it and
        /// does not release it.
        /// </summary>
        protected IntPtr m_hResInstance = (IntPtr)0;

        protected string m_strXamlName = null;

        /// <summary>
        /// Loads the layout named pStrName from xamlPath, then prepares resources and, last,
        /// event handlers, so derived constructors find the loaded controls in their bodies.
        /// </summary>
        public CGridWrapper(string pStrName, IntPtr hResInstance)
        {
            m_strXamlName = pStrName;
            m_hResInstance = hResInstance;
            LoadXaml(System.IO.Path.Combine(WPFHelperSetting.xamlPath, pStrName + ".xaml"));
            // These virtual calls run from the base constructor, so an override executes before
            // the derived constructor body and sees only fields set by initializers.
            PrepareResource();
            PrepareEventHanlder();
        }

        /// <summary>
        /// String nID of the string table that m_hResInstance names; an unknown id gives "".
        /// </summary>
        public string LoadResString(int nID)
        {
            return CStringTable.LoadString(m_hResInstance, nID);
        }

        public string XamlName
        {
            get { return m_strXamlName; }
        }

        protected virtual bool LoadXaml(string pStrXaml)
        {
            // A missing file is a soft failure: false is returned and m_pGrid stays null.
            if (false == System.IO.File.Exists(pStrXaml))
                return false;

            ParserContext context = new ParserContext();
            context.BaseUri = new Uri(WPFHelperSetting.xamlPath.TrimEnd('\\', '/') + "\\");

            // The cast requires the XAML root to be a Grid; any other root throws
            // InvalidCastException, and parse errors from XamlReader propagate to the constructor.
            Grid newXamlContent = (Grid)WPFObjectCreator.CreateFromFile(pStrXaml, context);

            m_pGrid = newXamlContent;
            // The loaded Grid renders as a child of this wrapper; m_pGrid is assigned first so
            // later helpers can reach it.
            Children.Add(newXamlContent);

            return true;
        }

        protected virtual bool PrepareResource()
        {
            return true;
        }

        protected virtual bool PrepareEventHanlder()
        {
            return true;
        }

        /// <summary>
        /// Merges a dictionary into the loaded Grid's resources so elements of the layout can use
        /// its keys; null input or an unloaded layout returns false.
        /// </summary>
        protected bool AddMergedResource(ResourceDictionary pWPFResource)
        {
            if (pWPFResource == null)
                return false;


            if (null == m_pGrid) return false;
            if (null == m_pGrid.Resources)
            {
                m_pGrid.Resources = new ResourceDictionary();
            }
            if (null == m_pGrid.Resources.MergedDictionaries)
                return false;

            // Add appends, so when several merged dictionaries define the same key, the dictionary
            // added last wins.
            m_pGrid.Resources.MergedDictionaries.Add(pWPFResource);

            return true;
        }

        protected BitmapImage LoadImageA(string pStrImageName, string pStrImage)
        {
            if (m_pGrid == null || pStrImageName == null || pStrImage == null)
                return null;

            // FindName returns null for an unknown name, which is handled below, but an element of
            // another type makes the explicit cast throw InvalidCastException; the same holds for
            // every cast after FindName in this class.
            Image pControl = (Image)(m_pGrid.FindName(pStrImageName));
            if (pControl == null)
                return null;

            // Uses the one-argument overload, so the file path is relative to xamlPath; a missing
            // file leaves the control's Source unchanged and returns null.
            BitmapImage img = LoadImageA(pStrImage);
            if (img == null)
                return null;

            pControl.Source = img;
            return img;
        }

        protected BitmapImage LoadImageA(string pStrImage)
        {
            string strTemp = WPFHelperSetting.xamlPath;

            if (strTemp[strTemp.Length - 1] != '\\' && strTemp[strTemp.Length - 1] != '/') strTemp += "\\";
            strTemp += pStrImage;

            if (System.IO.File.Exists(strTemp) == false)
                return null;

            // A BitmapImage's properties must be set between BeginInit and EndInit; loading starts
            // at EndInit.
            BitmapImage img = new BitmapImage();
            img.BeginInit();
            // UriKind.Absolute requires strTemp to be a rooted path, so xamlPath must be absolute.
            img.UriSource = new System.Uri(strTemp, System.UriKind.Absolute);
            img.EndInit();
            return img;
        }
        protected bool LoadImageForImageBrush(string pStrBrushName, string pStrImage)
        {
            if (m_pGrid == null || pStrBrushName == null || pStrImage == null)
                return false;

            ImageBrush ctrl = (ImageBrush)(m_pGrid.FindName(pStrBrushName));
            if (ctrl == null)
                return false;

            // A missing image file yields null here, which clears the brush's ImageSource while
            // the method still returns true; true means only that the brush was found.
            ctrl.ImageSource = LoadImageA(pStrImage);
            return true;
        }

        /// <summary>
        /// The m_pGrid check ties both overloads to a loaded layout even when the Frame is passed
        /// in directly.
        /// </summary>
        protected bool SetFrameContent(Frame pFrame, object pContent)
        {
            if (m_pGrid == null || pFrame == null || pContent == null)
                return false;

            pFrame.Content = pContent;
            return true;
        }
        protected bool SetFrameContent(string pStrFrameName, object pContent)
        {
            if (m_pGrid == null || pStrFrameName ==null || pContent == null)
                return false;

            Frame pFrame = (Frame)(m_pGrid.FindName(pStrFrameName));
            if (pFrame == null)
                return false;

            pFrame.Content = pContent;
            return true;
        }

        /// <summary>
        /// The caller's brush is changed in place, so every element painted with that same brush
        /// instance shows the new visual.
        /// </summary>
        protected bool FillRectangleWithVisualBrush(string pRectName, VisualBrush pVisualBrush, Visual pVisual)
        {
            if (m_pGrid == null || pRectName == null || pVisual == null)
                return false;

            Rectangle ctrl = (Rectangle)(m_pGrid.FindName(pRectName));
            if (ctrl == null)
                return false;

            pVisualBrush.Visual = pVisual;
            ctrl.Fill = pVisualBrush;
            return true;
        }
        protected bool FillRectangleWithVisualBrush(string pRectName, string pVisualBrushName, Visual pVisual)
        {
            if (m_pGrid == null || pRectName == null || pVisualBrushName ==null || pVisual == null)
                return false;

            // Looks first for a resource with this key, searching the element's resource tree and
            // then application resources, and only then for an element with this name in the
            // layout.
            VisualBrush brush = (VisualBrush)(m_pGrid.TryFindResource(pVisualBrushName));
            if (brush == null )
            {
                brush = (VisualBrush)(m_pGrid.FindName(pVisualBrushName));
                if ( brush == null)
                    return false;
            }

            return FillRectangleWithVisualBrush(pRectName, brush, pVisual);
        }

        /// <summary>
        /// Makes an ANSI copy of str in a buffer from std.allocator&lt;sbyte&gt;; the temporary
        /// HGlobal copy is freed before returning, and the returned buffer is left to the caller.
        /// </summary>
        protected unsafe sbyte* String2string(string str)
        {
            IntPtr ip = Marshal.StringToHGlobalAnsi(str);
            void* psrc = ip.ToPointer();
            void* ps = psrc;
            // Counts bytes up to the terminator; for "abc", ps stops at offset 3 and len becomes
            // 4, which covers the terminating zero.
            while (*(sbyte*)ps != '\0')
                ps = (void*)((sbyte*)ps + 1);

            int len = (int)((sbyte*)ps - (sbyte*)psrc + 1);
            sbyte* sz = (sbyte*)(std.allocator<sbyte>.allocate((uint)len));

            psrc = ip.ToPointer();
            ps = sz;
            sbyte c;
            // Copies byte by byte and stops after writing the zero, so the result is terminated.
            while (true)
            {
                c = *(sbyte*)psrc;
                *(sbyte*)ps = c;
                psrc = (void*)((sbyte*)psrc + 1);
                ps = (void*)((sbyte*)ps + 1);

                if (c == '\0')
                    break;
            }

            Marshal.FreeHGlobal(ip);
            return sz;
        }

        /// <summary>
        /// Animates the loaded Grid's Opacity from from to to over duration; from 0 to 1 over 0.5 s
        /// fades it in.
        /// </summary>
        public virtual void OpacityShow(bool show, Duration duration, double from, double to, EventHandler handlerComplete)
        {
            DoubleAnimation animation = new DoubleAnimation();
            animation.From = from;
            animation.To = to;
            animation.Duration = duration;

            Storyboard sb = new Storyboard();
            // The Completed handler is attached before Begin so it cannot miss a short animation;
            // that helper skips a null handler.
            ON_STORYBOARD_COMPLETE(sb, handlerComplete);

            // Targeting by name means m_pGrid's Name is resolved in its own namescope when Begin
            // is called with m_pGrid below.
            Storyboard.SetTargetName(animation, m_pGrid.Name);
            Storyboard.SetTargetProperty(animation, new PropertyPath(UIElement.OpacityProperty));

            sb.Children.Add(animation);

            sb.Begin(m_pGrid);
        }


        // EVNET TARGET PREPARE
        protected bool ON_INITIALIZED(EventHandler hanlder)
        {
            // Each ON_ helper uses +=, so calling it twice with the same handler subscribes it
            // twice and it runs twice per event; none of them unsubscribes.
            if (null == m_pGrid) return false;
            m_pGrid.Initialized += hanlder;
            return true;
        }

        protected bool ON_LOADED(RoutedEventHandler handler)
        {
            if (null == m_pGrid) return false;
            m_pGrid.Loaded += handler;
            return true;
        }
        protected bool ON_SIZE(SizeChangedEventHandler hanlder)
        {
            if (null == m_pGrid) return false;
            m_pGrid.SizeChanged += hanlder;
            return true;
        }

        protected bool ON_MENU_ITEM_CLICK(string pStrName, RoutedEventHandler handler)
        {
            if (null == m_pGrid) return false;

            System.Windows.Controls.MenuItem pMenu = (System.Windows.Controls.MenuItem)(m_pGrid.FindName(pStrName));
            if (null == pMenu) return false;

            pMenu.Click += handler;
            return true;
        }

        /// <summary>
        /// Sets the named TextBlock's text right away rather than subscribing to anything; returns
        /// false only when the layout or the element is missing.
        /// </summary>
        protected bool ON_BLOCK_TEXT(string pStrName, string pStrText)
        {
            if (null == m_pGrid) return false;

            TextBlock pBlock = (TextBlock)(m_pGrid.FindName(pStrName));
            if (null == pBlock) return false;

            pBlock.Text = pStrText;

            return true;
        }

        /// <summary>
        /// A plain string assigned to ToolTip is shown as that text.
        /// </summary>
        protected bool ON_BTN_TOOLTIP(string pStrName, string pStrText)
        {
            if (null == m_pGrid) return false;

            Button pBtn = (Button)(m_pGrid.FindName(pStrName));
            if (null == pBtn) return false;

            pBtn.ToolTip = pStrText;

            return true;
        }
        protected bool ON_TOGGLE_BTN_TEXT(string pStrName, string pStrText)
        {
            if (null == m_pGrid) return false;

            System.Windows.Controls.Primitives.ToggleButton pBtn = (System.Windows.Controls.Primitives.ToggleButton)(m_pGrid.FindName(pStrName));
            if (null == pBtn) return false;

            pBtn.Content = pStrText;

            return true;
        }

        /// <summary>
        /// Lets a handler be attached to a button obtained elsewhere, such as an event sender; an
        /// object that is not a Button makes the cast throw, and no loaded layout is needed.
        /// </summary>
        protected bool ON_BTN_CLICK(object pBtn, RoutedEventHandler handler)
        {
            if (pBtn == null) return false;

            ((Button)pBtn).Click += handler;
            return true;
        }

        protected bool ON_BTN_CLICK(string pStrName, RoutedEventHandler handler)
        {
            if (null == m_pGrid) return false;

            Button pBtn = (Button)(m_pGrid.FindName(pStrName));
            if (null == pBtn) return false;

            return ON_BTN_CLICK(pBtn, handler);
        }
        protected bool ON_TOGGLE_BTN_CLICK(System.Windows.Controls.Primitives.ToggleButton pBtn, RoutedEventHandler handler)
        {
            if (pBtn == null) return false;

            pBtn.Click += handler;
            return true;
        }

        /// <summary>
        /// The name overloads of the toggle and button helpers resolve the element, then delegate
        /// to the overload that takes the control.
        /// </summary>
        protected bool ON_TOGGLE_BTN_CLICK(string pStrName, RoutedEventHandler handler)
        {
            if (null == m_pGrid) return false;

            System.Windows.Controls.Primitives.ToggleButton pBtn = (System.Windows.Controls.Primitives.ToggleButton)(m_pGrid.FindName(pStrName));
            if (null == pBtn) return false;

            return ON_TOGGLE_BTN_CLICK(pBtn, handler);
        }
        /// <summary>
        /// Checked and Unchecked fire on every change of IsChecked, including changes made from
        /// code, while Click fires when the button is clicked.
        /// </summary>
        protected bool ON_TOGGLE_BTN_CHECKED(System.Windows.Controls.Primitives.ToggleButton pBtn, RoutedEventHandler handler)
        {
            if (pBtn == null) return false;

            pBtn.Checked += handler;
            return true;
        }

        protected bool ON_TOGGLE_BTN_CHECKED(string pStrName, RoutedEventHandler handler)
        {
            if (null == m_pGrid) return false;

            System.Windows.Controls.Primitives.ToggleButton pBtn = (System.Windows.Controls.Primitives.ToggleButton)(m_pGrid.FindName(pStrName));
            if (null == pBtn) return false;

            return ON_TOGGLE_BTN_CHECKED(pBtn, handler);
        }
        protected bool ON_TOGGLE_BTN_UNCHECKED(System.Windows.Controls.Primitives.ToggleButton pBtn, RoutedEventHandler handler)
        {
            if (pBtn == null) return false;

            pBtn.Unchecked += handler;
            return true;
        }

        protected bool ON_TOGGLE_BTN_UNCHECKED(string pStrName, RoutedEventHandler handler)
        {
            if (null == m_pGrid) return false;

            System.Windows.Controls.Primitives.ToggleButton pBtn = (System.Windows.Controls.Primitives.ToggleButton)(m_pGrid.FindName(pStrName));
            if (null == pBtn) return false;

            return ON_TOGGLE_BTN_UNCHECKED(pBtn, handler);
        }

        /// <summary>
        /// A RepeatButton raises Click repeatedly while held down, so the handler runs once per
        /// repeat.
        /// </summary>
        protected bool ON_RPBTN_CLICK(object pBtn, RoutedEventHandler handler)
        {
            if (pBtn == null) return false;

            ((System.Windows.Controls.Primitives.RepeatButton)pBtn).Click += handler;
            return true;
        }

        protected bool ON_RPBTN_CLICK(string pStrName, RoutedEventHandler handler)
        {
            if (null == m_pGrid) return false;

            System.Windows.Controls.Primitives.RepeatButton pBtn = (System.Windows.Controls.Primitives.RepeatButton)(m_pGrid.FindName(pStrName));
            if (null == pBtn) return false;

            return ON_RPBTN_CLICK(pBtn, handler);
        }

        /// <summary>
        /// The layout must be loaded even though the Frame is passed in.
        /// </summary>
        protected bool ON_FRAME_CONTENTRENDER(Frame pFrame, EventHandler handler)
        {
            if (null == m_pGrid) return false;

            pFrame.ContentRendered += handler;
            return true;
        }
        protected bool ON_FRAME_CONTENTRENDER(string pStrName, EventHandler handler)
        {
            if (null == m_pGrid) return false;

            Frame frame = (Frame)(m_pGrid.FindName(pStrName));
            if (null == frame) return false;

            return ON_FRAME_CONTENTRENDER(frame, handler);
        }

        /// <summary>
        /// The named and unnamed overloads of each mouse, key and focus helper differ only in
        /// target: the named element, or the whole loaded Grid.
        /// </summary>
        protected bool ON_LBUTTONDOWN(string pCtrlName, MouseButtonEventHandler handler)
        {
            if (null == m_pGrid) return false;

            UIElement e = (UIElement)(m_pGrid.FindName(pCtrlName));
            if (e == null) return false;

            e.MouseLeftButtonDown += handler;
            return true;
        }
        protected bool ON_LBUTTONDOWN(MouseButtonEventHandler handler)
        {
            if (null == m_pGrid) return false;

            m_pGrid.MouseLeftButtonDown += handler;
            return true;
        }

        protected bool ON_LBUTTONUP(string pCtrlName, MouseButtonEventHandler handler)
        {
            if (null == m_pGrid) return false;

            UIElement e = (UIElement)(m_pGrid.FindName(pCtrlName));
            if (e == null) return false;

            e.MouseLeftButtonUp += handler;
            return true;
        }
        protected bool ON_LBUTTONUP(MouseButtonEventHandler handler)
        {
            if (null == m_pGrid) return false;

            m_pGrid.MouseLeftButtonUp += handler;
            return true;
        }

        protected bool ON_RBUTTONDOWN(string pCtrlName, MouseButtonEventHandler handler)
        {
            if (null == m_pGrid) return false;

            UIElement e = (UIElement)(m_pGrid.FindName(pCtrlName));
            if (e == null) return false;

            e.MouseRightButtonDown += handler;
            return true;
        }

        protected bool ON_RBUTTONDOWN(MouseButtonEventHandler handler)
        {
            if (null == m_pGrid) return false;

            m_pGrid.MouseRightButtonDown += handler;
            return true;
        }

        /// <summary>
        /// The cast is to Control because MouseDoubleClick is declared there; a name that refers to
        /// a plain UIElement, such as a Rectangle, makes the cast throw.
        /// </summary>
        protected bool ON_LBUTTONDBLCLK(string pCtrlName, MouseButtonEventHandler handler)
        {
            if (null == m_pGrid) return false;

            Control e = (Control)(m_pGrid.FindName(pCtrlName));
            if (e == null) return false;

            e.MouseDoubleClick += handler;
            return true;
        }

        protected bool ON_MOUSEENTER(string pCtrlName, MouseEventHandler handler)
        {
            if (null == m_pGrid) return false;

            UIElement e = (UIElement)(m_pGrid.FindName(pCtrlName));
            if (e == null) return false;

            e.MouseEnter += handler;
            return true;
        }
        protected bool ON_MOUSEENTER(MouseEventHandler handler)
        {
            if (null == m_pGrid) return false;

            m_pGrid.MouseEnter += handler;
            return true;
        }
        protected bool ON_MOUSELEAVE(string pCtrlName, MouseEventHandler handler)
        {
            if (null == m_pGrid) return false;

            UIElement e = (UIElement)(m_pGrid.FindName(pCtrlName));
            if (e == null) return false;

            e.MouseLeave += handler;
            return true;
        }
        protected bool ON_MOUSELEAVE(MouseEventHandler handler)
        {
            if (null == m_pGrid) return false;

            m_pGrid.MouseLeave += handler;
            return true;
        }

        /// <summary>
        /// Rejecting a null handler lets OpacityShow accept null to mean no completion callback.
        /// </summary>
        protected bool ON_STORYBOARD_COMPLETE(Storyboard pStoryboard, EventHandler handler)
        {
            if (m_pGrid == null || pStoryboard == null)
                return false;

            if (handler == null)
                return false;

            pStoryboard.Completed += handler;
            return true;
        }

        protected bool ON_STORYBOARD_COMPLETE(string pStoryboareName, EventHandler handler)
        {
            if (null == m_pGrid) return false;

            // TryFindResource searches the Grid's resources, its ancestors and application
            // resources, and returns null when the key is absent.
            Storyboard pStroyboard = (Storyboard)(m_pGrid.TryFindResource(pStoryboareName));
            if (null == pStroyboard) return false;

            pStroyboard.Completed += handler;
            return true;
        }

        /// <summary>
        /// The drag helpers do not need a loaded layout; the element must also have AllowDrop set
        /// for drag and drop events to arrive.
        /// </summary>
        protected bool ON_DRAG_ENTER(UIElement pUIElement, DragEventHandler handler)
        {
            if (pUIElement == null)
                return false;

            pUIElement.DragEnter += handler;
            return true;
        }
        protected bool ON_DRAG_LEAVE(UIElement pUIElement, DragEventHandler handler)
        {
            if (pUIElement == null)
                return false;

            pUIElement.DragLeave += handler;
            return true;
        }
        protected bool ON_DRAG_OVER(UIElement pUIElement, DragEventHandler handler)
        {
            if (pUIElement == null)
                return false;

            pUIElement.DragOver += handler;
            return true;
        }
        protected bool ON_DROP(UIElement pUIElement, DragEventHandler handler)
        {
            if (pUIElement == null)
                return false;

            pUIElement.Drop += handler;
            return true;
        }
        protected bool ON_KEYDOWN(string pCtrlName, KeyEventHandler handler)
        {
            if (null == m_pGrid) return false;

            UIElement e = (UIElement)(m_pGrid.FindName(pCtrlName));
            if (e == null) return false;

            e.KeyDown += handler;
            return true;
        }

        protected bool ON_KEYDOWN(KeyEventHandler handler)
        {
            if (null == m_pGrid) return false;

            m_pGrid.KeyDown += handler;
            return true;
        }

        /// <summary>
        /// Selector is the common base of ListBox, ComboBox and TabControl, so any of these can be
        /// named here.
        /// </summary>
        protected bool ON_SELECTION_CHANGED(string pCtrlName, SelectionChangedEventHandler handler)
        {
            if (null == m_pGrid) return false;

            System.Windows.Controls.Primitives.Selector e = (System.Windows.Controls.Primitives.Selector)(m_pGrid.FindName(pCtrlName));
            if (e == null) return false;

            e.SelectionChanged += handler;
            return true;
        }
        protected bool ON_GOT_FOCUS(string pCtrlName, RoutedEventHandler handler)
        {
            if (null == m_pGrid) return false;

            UIElement e = (UIElement)(m_pGrid.FindName(pCtrlName));
            if (e == null) return false;

            e.GotFocus += handler;
            return true;
        }
        protected bool ON_GOT_FOCUS(RoutedEventHandler handler)
        {
            if (null == m_pGrid) return false;

            m_pGrid.GotFocus += handler;

            return true;
        }
        protected bool ON_LOST_FOCUS(string pCtrlName, RoutedEventHandler handler)
        {
            if (null == m_pGrid) return false;

            UIElement e = (UIElement)(m_pGrid.FindName(pCtrlName));
            if (e == null) return false;

            e.LostFocus += handler;
            return true;
        }
        protected bool ON_LOST_FOCUS(RoutedEventHandler handler)
        {
            if (null == m_pGrid) return false;

            m_pGrid.LostFocus += handler;
            return true;
        }

        // TIMER
        protected bool ON_DISPATCHERTIMER(DispatcherTimer pTimer, EventHandler handler)
        {
            if (m_pGrid == null) return false;
            if (pTimer == null) return false;

            // Tick handlers stay attached after KillTimer, so a later SetTimer resumes calling
            // them.
            pTimer.Tick += handler;
            return true;
        }
        /// <summary>
        /// The interval is built from milliseconds. A value of 1500 gives 1.5 s. Start restarts a
        /// running timer with the new interval.
        /// </summary>
        protected bool SetTimer(DispatcherTimer pTimer, int nMilliseconds)
        {
            if (pTimer == null) return false;
            TimeSpan s = new TimeSpan(0, 0, 0, 0, nMilliseconds);
            pTimer.Interval = s;
            pTimer.Start();
            return true;
        }
        protected bool KillTimer(DispatcherTimer pTimer)
        {
            if (pTimer == null) return false;
            // Stop keeps the interval and the handlers; only SetTimer starts the timer again.
            pTimer.Stop();
            return true;
        }

        /// <summary>
        /// Empty hook where derived classes release their own resources; bDisposing is true when
        /// called from Dispose().
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
        }
        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization follows the standard dispose pattern, so a derived
            // finalizer does not run after explicit disposal.
            GC.SuppressFinalize(this);
        }
    } // ALL WPF CONTROL SHOULD INHERIT THIS.
     
    /// <summary>
    /// Parses a XAML file into its root object; CGridWrapper.LoadXaml uses it with a context whose
    /// base URI is the layout folder.
    /// </summary>
    public class WPFObjectCreator
    {
        static public object CreateFromFile(string file, ParserContext context)
        {
            // OpenRead throws when the file does not exist, so callers check for it first, as
            // LoadXaml does.
            FileStream stream = File.OpenRead(file);
            if (stream == null)
                return null;

            object objRoot;
            try
            {
                // The context's BaseUri resolves relative references in the markup; the result is
                // whatever root element the file declares.
                objRoot = System.Windows.Markup.XamlReader.Load(stream, context);
            }
            finally
            {
                // The finally block closes the file even when parsing throws, and the parse
                // exception then propagates to the caller.
                stream.Close();
            }

            return objRoot;
        }
    }

}
