// Stand-in for the native program's shell calls: the viewer process the preview starts, purchase
// and activation (always refused, and the user is told so), and the help and the menu's links,
// opened with the shell from what settings.ini names.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using WPFHelper;

internal static unsafe partial class Module1
{
    /// The player the preview's full screen started last.
    private static Process s_pViewer;

    /// <summary>String nID of the language's string table.</summary>
    internal static string LoadShellString(int nID)
    {
        return CStringTable.LoadString(AfxGetResourceHandle(), nID);
    }

    /// <summary>Closes the viewer the preview started, if it still runs, and forgets it.</summary>
    public static void ClearViewerProcessPid(CMainDataMgr* pMgr)
    {
        if (s_pViewer != null && !s_pViewer.HasExited)
            s_pViewer.CloseMainWindow();
        s_pViewer = null;
    }

    /// <summary>Shows the file in the machine's player, in place of the one started before.</summary>
    internal static void ShowInViewer(string strFile)
    {
        ClearViewerProcessPid(GetMainDataMgr());
        s_pViewer = StartWithShell(strFile);
    }

    /// <summary>
    /// Opens the file or page with the shell; one that is gone, or that no program opens, is told
    /// to the user (null).
    /// </summary>
    private static Process StartWithShell(string str)
    {
        try
        {
            return Process.Start(new ProcessStartInfo(str) { UseShellExecute = true });
        }
        catch (System.ComponentModel.Win32Exception e)
        {
            MessageBox.Show(e.Message);
            return null;
        }
    }

    /// <summary>
    /// A property the shell reads from the file's header (e.g. System.Media.Duration in 100 ns
    /// units, System.Video.FrameHeight); null when the shell knows none (or not the file, e.g. a
    /// web address).
    /// </summary>
    internal static object GetShellProperty(string strFile, string strProperty)
    {
        object folder = ShellInvoke(NewShell(), "NameSpace", BindingFlags.InvokeMethod, Path.GetDirectoryName(strFile));
        object file = (folder == null) ? null : ShellInvoke(folder, "ParseName", BindingFlags.InvokeMethod, Path.GetFileName(strFile));
        if (file == null)
            return null;
        return ShellInvoke(file, "ExtendedProperty", BindingFlags.InvokeMethod, strProperty);
    }

    /// <summary>A folder picked in the shell's folder dialog; null when cancelled.</summary>
    internal static string BrowseFolder(string strTitle)
    {
        // 0x41: file system folders only, in the new dialog style.
        object folder = ShellInvoke(NewShell(), "BrowseForFolder", BindingFlags.InvokeMethod, (int)AfxGetMainWnd()->m_hWnd, strTitle, 0x41);
        if (folder == null)
            return null;
        return (string)ShellInvoke(ShellInvoke(folder, "Self", BindingFlags.GetProperty), "Path", BindingFlags.GetProperty);
    }

    private static object NewShell()
    {
        return Activator.CreateInstance(Type.GetTypeFromProgID("Shell.Application"));
    }

    /// <summary>Calls a member of a shell object (the shell and what it hands out) by name.</summary>
    private static object ShellInvoke(object target, string strMember, BindingFlags flags, params object[] args)
    {
        return target.GetType().InvokeMember(strMember, flags, null, target, args);
    }

    /// <summary>The video's length as the shell reads it, "-" when it knows none.</summary>
    internal static string GetVideoDuration(string strFile)
    {
        object duration = GetShellProperty(strFile, "System.Media.Duration");
        return (duration == null) ? "-" : TimeSpan.FromTicks(Convert.ToInt64(duration)).ToString(@"h\:mm\:ss");
    }

    /// <summary>This version offers neither purchase nor activation, and says so.</summary>
    public static void InstActiveation(eInstActivation eType)
    {
        MessageBox.Show(LoadShellString(1735 + (int)eType));
    }

    /// <summary>Opens the link settings.ini names as LinkN (8: register) with the shell.</summary>
    public static void GotoLink(int nLink)
    {
        OpenSettingWithShell("Link" + nLink);
    }

    /// <summary>Opens the help (file or page) settings.ini names as HelpFile with the shell.</summary>
    internal static void ShowHelp()
    {
        OpenSettingWithShell("HelpFile");
    }

    private static void OpenSettingWithShell(string strKey)
    {
        string str = CStubSettings.Get(strKey, null);
        if (str == null)
            MessageBox.Show(string.Format(LoadShellString(1737), strKey));
        else
            StartWithShell(str);
    }
}
