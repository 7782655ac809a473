// Stand-in for the native program's exports that the screens call (Module1): memory, the
// application object, the main data manager, the main window, the language module, native
// strings and menus. The engine's own calls are in the Module1.*.cs files beside this one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using WPFHelper;

internal static unsafe partial class Module1
{
    public static int startIndex;

    private static CDVDCopyApp* s_pApp;
    private static CMainDataMgr* s_pMainDataMgr;
    private static CWnd* s_pMainWnd;
    private static IntPtr s_hResInstance;
    private static readonly Dictionary<IntPtr, object> s_states = new Dictionary<IntPtr, object>();

    // ---- memory ----

    /// <summary>A zeroed native block.</summary>
    public static void* @new(uint nSize)
    {
        IntPtr p = Marshal.AllocHGlobal((int)Math.Max(nSize, 1u));
        byte* pb = (byte*)p;
        for (uint i = 0; i < nSize; i++)
            pb[i] = 0;
        return (void*)p;
    }

    public static void delete(void* p)
    {
        if (p == null)
            return;
        lock (s_states)
            s_states.Remove((IntPtr)p);
        Marshal.FreeHGlobal((IntPtr)p);
    }

    public static void* new_array(uint nSize)
    {
        return @new(nSize);
    }

    public static void delete_array(void* p)
    {
        delete(p);
    }

    /// <summary>A new block of T whose managed state is kept under its address.</summary>
    internal static T* NewBlock<T>(object state) where T : unmanaged
    {
        T* p = (T*)@new((uint)sizeof(T));
        SetState(p, state);
        return p;
    }

    internal static void SetState(void* p, object state)
    {
        lock (s_states)
            s_states[(IntPtr)p] = state;
    }

    internal static T GetState<T>(void* p) where T : class
    {
        object state;
        lock (s_states)
            return p != null && s_states.TryGetValue((IntPtr)p, out state) ? state as T : null;
    }

    // ---- application, data manager ----

    public static CDVDCopyApp* AfxGetApp()
    {
        if (s_pApp == null)
        {
            s_pApp = (CDVDCopyApp*)@new((uint)sizeof(CDVDCopyApp));
            s_pApp->m_eCurrentTaskType = Task_Type.Task_ConvertDVD;
            s_pApp->m_eSubTaskDVD2SingleLayer = SubTask_Type.OneClickCopy;
            s_pApp->m_eSubTaskDVD2MultipleLayer = SubTask_Type.Ipod;
            s_pApp->m_eSubTaskFile2SingleLayer = SubTask_Type.DVD;
            s_pApp->m_eSubTask_ConvertFile = SubTask_Type.DVD;
            s_pApp->m_eSubTask_MakeISO = SubTask_Type.DVD;
            s_pApp->m_eSubTaskAVCHD2SingleLayer = SubTask_Type.DVD;
        }
        return s_pApp;
    }

    /// <summary>
    /// The data manager with its backup manager (offset 0) and its profile list (offset 8), the
    /// profiles named by the Profiles setting.
    /// </summary>
    public static CMainDataMgr* GetMainDataMgr()
    {
        if (s_pMainDataMgr == null)
        {
            s_pMainDataMgr = (CMainDataMgr*)@new((uint)sizeof(CMainDataMgr));
            s_pMainDataMgr->m_pBackupMgr = (CBackupMgr*)@new((uint)sizeof(CBackupMgr));
            s_pMainDataMgr->m_pBackupMgr->m_nTargetSize = CStubSettings.GetInt("TargetSize", 4850);
            string[] profiles = CStubSettings.GetList("Profiles");
            CIMCProfileList* pList = (CIMCProfileList*)@new((uint)sizeof(CIMCProfileList));
            CIMCProfile** pProfiles = (CIMCProfile**)@new((uint)(sizeof(CIMCProfile*) * Math.Max(profiles.Length, 1)));
            for (int i = 0; i < profiles.Length; i++)
                pProfiles[i] = NewBlock<CIMCProfile>(profiles[i]);
            pList->m_pProfiles = (int)pProfiles;
            pList->m_nCount = profiles.Length;
            s_pMainDataMgr->m_pProfileList = (int)pList;
        }
        return s_pMainDataMgr;
    }

    /// <summary>Reads the 32-bit value at the address, e.g. the profile count.</summary>
    public static uint GetProfileCount(int nAddress)
    {
        return *(uint*)nAddress;
    }

    /// <summary>Entry i of the pointer array whose address is stored at nAddress.</summary>
    public static CIMCProfile* GetProfile(int nAddress, int nIndex)
    {
        return ((CIMCProfile**)*(int*)nAddress)[nIndex];
    }

    /// <summary>Marks the profile selected or not.</summary>
    public static void SelectProfile(CIMCProfile* pProfile, bool bSelected)
    {
        pProfile->m_bSelected = bSelected ? 1 : 0;
    }

    /// <summary>The profile's name, as the profile combo boxes show it.</summary>
    internal static string GetProfileName(CIMCProfile* pProfile)
    {
        return GetState<string>(pProfile);
    }

    // ---- language module ----

    /// <summary>
    /// The string table of the language the Language setting names (xaml\Lang\NAME.txt), loaded
    /// once.
    /// </summary>
    public static IntPtr AfxGetResourceHandle()
    {
        if (s_hResInstance == IntPtr.Zero)
        {
            string strFile = WPFHelperSetting.xamlPath + "Lang" + Path.DirectorySeparatorChar + CStubSettings.Get("Language", "English") + ".txt";
            s_hResInstance = CStringTable.FromFile(strFile).ToHandle();
        }
        return s_hResInstance;
    }

    // ---- main window ----

    [DllImport("user32.dll", EntryPoint = "PostMessageW")]
    private static extern int PostMessageW(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll", EntryPoint = "SendMessageW")]
    private static extern IntPtr SendMessageW(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

    public static CWnd* AfxGetMainWnd()
    {
        return s_pMainWnd;
    }

    /// <summary>The start hands the main window's handle over once the window exists.</summary>
    internal static void SetMainWnd(IntPtr hWnd)
    {
        if (s_pMainWnd == null)
            s_pMainWnd = (CWnd*)@new((uint)sizeof(CWnd));
        s_pMainWnd->m_hWnd = hWnd;
    }

    public static int PostMessage(CWnd* pWnd, uint nMsg, uint wParam, int lParam)
    {
        return PostMessageW(pWnd->m_hWnd, nMsg, (IntPtr)wParam, (IntPtr)lParam);
    }

    public static int SendMessage(CWnd* pWnd, uint nMsg, uint wParam, int lParam)
    {
        return (int)SendMessageW(pWnd->m_hWnd, nMsg, (IntPtr)wParam, (IntPtr)lParam);
    }

    // ---- app modes ----

    /// <summary>Nonzero: the device strip offers music and the portable devices.</summary>
    public static int GetSoleDiscUtilityItemMode(CDVDCopyApp* pApp)
    {
        return CStubSettings.GetInt("SoleDiscUtilityItemMode", 1);
    }

    /// <summary>0: the device strip offers video, VCD and DivX.</summary>
    public static int GetTaskSchedulingMode(CDVDCopyApp* pApp)
    {
        return CStubSettings.GetInt("TaskSchedulingMode", 0);
    }

    /// <summary>0: picking a device refreshes the convert file page.</summary>
    public static int IsConvertFileTargetFixed(CDVDCopyApp* pApp)
    {
        return CStubSettings.GetInt("ConvertFileFixedTarget", 0);
    }

    /// <summary>Nonzero: picking a device refreshes the convert AVCHD page.</summary>
    public static int IsConvertAVCHDEnabled(CDVDCopyApp* pApp)
    {
        return CStubSettings.GetInt("ConvertAVCHDEnabled", 1);
    }

    // ---- the running job ----

    /// <summary>Constructs the status block in place; jobs report into it from now on.</summary>
    public static CBurningStatusInfo* CBurningStatusInfo_ctor(CBurningStatusInfo* p)
    {
        CStubJob.Status = p;
        return p;
    }

    /// <summary>Deleting destructor of the status block.</summary>
    public static void CBurningStatusInfo_delDtor(CBurningStatusInfo* p, uint nFlags)
    {
        if (CStubJob.Status == p)
            CStubJob.Status = null;
        if ((nFlags & 1) != 0)
            delete(p);
    }

    /// <summary>1 when no job runs, so the window may close.</summary>
    public static int ICanCancel(CMainDataMgr* pMgr)
    {
        return CStubJob.IsRunning ? 0 : 1;
    }

    public static uint IsWorkingNow(CMainDataMgr* pMgr)
    {
        return CStubJob.IsRunning ? 1u : 0u;
    }

    private static int s_nProfileId;

    /// <summary>The profile (and so the output type) the next job uses.</summary>
    public static void SetProfileId(CMainDataMgr* pMgr, int nProfileId, bool bUpdate)
    {
        s_nProfileId = nProfileId;
    }

    internal static int GetProfileId()
    {
        return s_nProfileId;
    }

    /// <summary>Whether a scheduled start is waiting: the status bar's timer holds it, the stand-in keeps none.</summary>
    public static void SetSchedule(CMainDataMgr* pMgr, bool bSchedule)
    {
    }

    /// <summary>Nonzero while a job runs, so a scheduled start does not begin another.</summary>
    public static int IsJobRunning(CMainDataMgr* pMgr)
    {
        return CStubJob.IsRunning ? 1 : 0;
    }

    /// <summary>True when a running job was asked to stop.</summary>
    public static bool StopJob(CMainDataMgr* pMgr)
    {
        return CStubJob.Stop();
    }

    private static string s_strCurrentVideo;
    private static int s_nCurrentVideoType;

    /// <summary>
    /// The video the data manager hands the preview: a page sets it when the user picks or
    /// double-clicks an item; the preview plays it.
    /// </summary>
    internal static void SetCurrentVideo(string strFile, int nVideoType)
    {
        s_strCurrentVideo = strFile;
        s_nCurrentVideoType = nVideoType;
    }

    internal static string GetCurrentVideo(out int nVideoType)
    {
        nVideoType = s_nCurrentVideoType;
        return s_strCurrentVideo;
    }

    // ---- native strings ----

    private class CNativeString
    {
        public string m_str = "";
        public IntPtr m_pBuffer;
    }

    private static CNativeString StringOf(void* p)
    {
        CNativeString str = GetState<CNativeString>(p);
        if (str == null)
        {
            str = new CNativeString();
            SetState(p, str);
        }
        return str;
    }

    internal static string GetString(void* p)
    {
        return StringOf(p).m_str;
    }

    internal static void SetString(void* p, string str)
    {
        CNativeString nstr = StringOf(p);
        if (nstr.m_pBuffer != IntPtr.Zero)
            Marshal.FreeHGlobal(nstr.m_pBuffer);
        nstr.m_str = str ?? "";
        nstr.m_pBuffer = Marshal.StringToHGlobalAnsi(nstr.m_str);
    }

    /// <summary>Assigns a C string.</summary>
    public static void CStringA_operator_assign(NativeInterop.CStringA* p, sbyte* sz)
    {
        SetString(p, sz == null ? "" : Marshal.PtrToStringAnsi((IntPtr)sz));
    }

    /// <summary>The string's C string; it lives until the string changes.</summary>
    public static sbyte* CSimpleStringA_GetString(CSimpleStringA* p)
    {
        CNativeString str = StringOf(p);
        if (str.m_pBuffer == IntPtr.Zero)
            SetString(p, str.m_str);
        return (sbyte*)StringOf(p).m_pBuffer;
    }

    /// <summary>Copies the second string into the first.</summary>
    public static void CStringA_operator_assign(NativeInterop.CStringA* pDst, NativeInterop.CStringA* pSrc)
    {
        SetString(pDst, GetString(pSrc));
    }

    /// <summary>Releases the string's text.</summary>
    public static void CStringA_dtor(NativeInterop.CStringA* p)
    {
        CNativeString str = GetState<CNativeString>(p);
        if (str != null && str.m_pBuffer != IntPtr.Zero)
            Marshal.FreeHGlobal(str.m_pBuffer);
        lock (s_states)
            s_states.Remove((IntPtr)p);
    }

    /// <summary>Deleting destructor of a string.</summary>
    public static void CStringA_delDtor(NativeInterop.CStringA* p, uint nFlags)
    {
        CStringA_dtor(p);
        if ((nFlags & 1) != 0)
            delete(p);
    }

    /// <summary>A new empty native string.</summary>
    internal static NativeInterop.CStringA* NewString()
    {
        NativeInterop.CStringA* p = (NativeInterop.CStringA*)@new((uint)sizeof(NativeInterop.CStringA));
        SetString(p, "");
        return p;
    }

    public static int PathFileExistsA(sbyte* sz)
    {
        string str = Marshal.PtrToStringAnsi((IntPtr)sz);
        return !string.IsNullOrEmpty(str) && (File.Exists(str) || Directory.Exists(str)) ? 1 : 0;
    }

    // ---- menus ----

    /// <summary>Appends an item (flags, command id, text) to the menu.</summary>
    public static int AppendMenu(CMenu* pMenu, uint nFlags, uint nIDNewItem, sbyte* szNewItem)
    {
        List<KeyValuePair<uint, string>> items = GetState<List<KeyValuePair<uint, string>>>(pMenu);
        if (items == null)
        {
            items = new List<KeyValuePair<uint, string>>();
            SetState(pMenu, items);
        }
        items.Add(new KeyValuePair<uint, string>(nIDNewItem, Marshal.PtrToStringAnsi((IntPtr)szNewItem)));
        return 1;
    }

    internal static List<KeyValuePair<uint, string>> GetMenuItems(CMenu* pMenu)
    {
        return GetState<List<KeyValuePair<uint, string>>>(pMenu) ?? new List<KeyValuePair<uint, string>>();
    }

    // ---- copy and destroy helpers of fixed-size native records ----

    private static void CopyBlock(void* pDst, void* pSrc, int nSize)
    {
        Buffer.MemoryCopy(pSrc, pDst, nSize, nSize);
    }

    private static void ClearBlock(void* p, int nSize)
    {
        for (int i = 0; i < nSize; i++)
            ((byte*)p)[i] = 0;
    }

    public static void _ThumbInfo_operator_assign(_ThumbInfo* pDst, _ThumbInfo* pSrc) { CopyBlock(pDst, pSrc, sizeof(_ThumbInfo)); }
    public static void _ThumbInfo_dtor_defaultargs_2(_ThumbInfo* p) { ClearBlock(p, sizeof(_ThumbInfo)); }
    public static void basic_string_char_std_char_traits_char_std_allocator_char__operator_assign(StdString* pDst, StdString* pSrc) { SetString(pDst, GetString(pSrc)); }
    public static void CTask_operator_assign(CTask* pDst, CTask* pSrc) { CopyBlock(pDst, pSrc, sizeof(CTask)); }
    public static void CTask_dtor_defaultargs_2(CTask* p) { ClearBlock(p, sizeof(CTask)); }
    public static void CUrl_operator_assign(CUrl* pDst, CUrl* pSrc) { CopyBlock(pDst, pSrc, sizeof(CUrl)); }
    public static void CUrl_dtor_defaultargs_2(CUrl* p) { ClearBlock(p, sizeof(CUrl)); }
    public static void vector_std_basic_string_char_std_char_traits_char_std_allocator_char___operator_assign(StdStringVector* pDst, StdStringVector* pSrc) { CopyBlock(pDst, pSrc, sizeof(StdStringVector)); }
    public static void vector_std_basic_string_char_std_char_traits_char_std_allocator_char___dtor_defaultargs_2(StdStringVector* p) { ClearBlock(p, sizeof(StdStringVector)); }
}
