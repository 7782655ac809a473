/*
 * Sets the folders the WPF helper reads xaml and resources from, loads the shared resources before
 * any grid exists, then puts the main grid into the main window and runs the message loop until
 * that window closes.
 */
using System;
using System.IO;
using System.Windows;
using WPFHelper;

/// <summary>
/// The start: what the native program did before it showed the screens.
/// </summary>
internal static class Program
{
    [STAThread]
    public static int Main(string[] args)
    {
        string strDir = AppDomain.CurrentDomain.BaseDirectory;
        // Without a trailing separator, "xaml" would be appended to the last folder's name instead
        // of becoming a subfolder.
        if (!strDir.EndsWith("\\") && !strDir.EndsWith("/"))
            strDir += Path.DirectorySeparatorChar;
        WPFHelperSetting.exePathName = System.Reflection.Assembly.GetEntryAssembly().Location;
        WPFHelperSetting.xamlPath = strDir + "xaml" + Path.DirectorySeparatorChar;
        WPFHelperSetting.xamlResPath = WPFHelperSetting.xamlPath + "Resources" + Path.DirectorySeparatorChar;

        Application app = new Application();
        app.ShutdownMode = ShutdownMode.OnMainWindowClose;

        CGridMgr.resources = new CWPFResources();
        CGridMgr.resources.LoadResources(WPFHelperSetting.xamlResPath);

        CMainFrameWnd pMainWnd = new CMainFrameWnd();
        app.MainWindow = pMainWnd;
        // Set before Show, so pages that reach CGridMgr.mainGrid already find it.
        CGridMgr.mainGrid = new CMainGrid("MainGrid");
        CGridMgr.LoadDeviceBtnDataTemplate();
        pMainWnd.Content = CGridMgr.mainGrid;
        pMainWnd.Show();
        return app.Run(pMainWnd);
    }
}
