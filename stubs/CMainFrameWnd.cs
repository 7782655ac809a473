// Stand-in for the native program's main window: a borderless window that holds the main grid.
// AfxGetMainWnd answers its handle, so PostMessage and SendMessage act on it, and it hands
// WM_DEVICECHANGE to CGridMgr.mainGrid.DeviceChange.
using System;
using System.Windows;
using System.Windows.Interop;

internal class CMainFrameWnd : Window
{
    private const int WM_DEVICECHANGE = 0x0219;

    public CMainFrameWnd()
    {
        WindowStyle = WindowStyle.None;
        ResizeMode = ResizeMode.CanMinimize;
        SizeToContent = SizeToContent.WidthAndHeight;
        WindowStartupLocation = WindowStartupLocation.CenterScreen;
        SourceInitialized += OnSourceInitialized;
    }

    private void OnSourceInitialized(object sender, EventArgs args)
    {
        HwndSource source = (HwndSource)PresentationSource.FromVisual(this);
        Module1.SetMainWnd(source.Handle);
        source.AddHook(WndProc);
    }

    private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        if (msg == WM_DEVICECHANGE && CGridMgr.mainGrid != null)
        {
            CGridMgr.mainGrid.DeviceChange((uint)wParam.ToInt64(), (uint)lParam.ToInt64());
        }
        return IntPtr.Zero;
    }
}
