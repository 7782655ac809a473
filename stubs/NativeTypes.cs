// Stand-in for the native program's data blocks (application object, main data manager, backup
// manager, window, device broadcasts, MFC helpers). The fields the screens read or write by raw
// offset sit at those offsets; the rest of a block's state is kept by Module1 under its address.
using System;
using System.Runtime.InteropServices;

/// <summary>The application object (AfxGetApp).</summary>
[StructLayout(LayoutKind.Explicit, Size = 208)]
internal struct CDVDCopyApp
{
    [FieldOffset(172)] public Task_Type m_eCurrentTaskType;
    [FieldOffset(176)] public SubTask_Type m_eSubTaskDVD2SingleLayer;
    [FieldOffset(180)] public SubTask_Type m_eSubTaskDVD2MultipleLayer;
    [FieldOffset(184)] public SubTask_Type m_eSubTaskFile2SingleLayer;
    [FieldOffset(188)] public SubTask_Type m_eSubTask_ConvertFile;
    [FieldOffset(192)] public SubTask_Type m_eSubTask_MakeISO;
    [FieldOffset(196)] public SubTask_Type m_eSubTaskAVCHD2SingleLayer;
}

/// <summary>The main data manager (GetMainDataMgr).</summary>
[StructLayout(LayoutKind.Explicit, Size = 416)]
internal unsafe struct CMainDataMgr
{
    [FieldOffset(0)] public CBackupMgr* m_pBackupMgr;
    /// 32-bit address of the profile list.
    [FieldOffset(8)] public int m_pProfileList;
    /// 1 while a disc page (DVD or AVCHD) is the source of the job.
    [FieldOffset(408)] public int m_bDiscTask;
}

/// <summary>The profile list the data manager points to at offset 8.</summary>
[StructLayout(LayoutKind.Explicit, Size = 32)]
internal struct CIMCProfileList
{
    /// 32-bit address of an array of CIMCProfile pointers.
    [FieldOffset(24)] public int m_pProfiles;
    [FieldOffset(28)] public int m_nCount;
}

[StructLayout(LayoutKind.Explicit, Size = 8)]
internal struct CIMCProfile
{
    [FieldOffset(0)] public int m_bSelected;
}

[StructLayout(LayoutKind.Explicit, Size = 328)]
internal struct CBackupMgr
{
    [FieldOffset(288)] public int m_nOutputMode;
    [FieldOffset(308)] public int m_bFitOneDisc;
    [FieldOffset(312)] public int m_bFitOneDiscMode4;
    [FieldOffset(316)] public int m_bFitOneDiscMode6;
    /// Target size in MB.
    [FieldOffset(320)] public int m_nTargetSize;
}

/// <summary>A window: its handle, as the native CWnd holds it.</summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CWnd
{
    public IntPtr m_hWnd;
}

[StructLayout(LayoutKind.Sequential)]
internal struct CMainWnd
{
    public CWnd m_wnd;
}

[StructLayout(LayoutKind.Sequential)]
internal struct CPoint
{
    public int x;
    public int y;
}

/// <summary>Win32 DEV_BROADCAST_HDR.</summary>
[StructLayout(LayoutKind.Sequential)]
internal struct _DEV_BROADCAST_HDR
{
    public int dbch_size;
    public int dbch_devicetype;
    public int dbch_reserved;
}

/// <summary>Win32 DEV_BROADCAST_VOLUME: unit mask at 12, flags at 16 (1 = media).</summary>
[StructLayout(LayoutKind.Sequential)]
internal struct _DEV_BROADCAST_VOLUME
{
    public int dbcv_size;
    public int dbcv_devicetype;
    public int dbcv_reserved;
    public int dbcv_unitmask;
    public ushort dbcv_flags;
}

/// <summary>The native string (4 bytes); its text is kept by Module1.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct CSimpleStringA
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct COleDateTime
{
    public double m_dt;
    public int m_status;
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct COleDateTimeSpan
{
    public double m_span;
    public int m_status;
}

/// <summary>A menu; its items are kept by Module1.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CMenu
{
}

/// <summary>What the engine reports back through; CMessageDVDInfo and CMessageInfo are ones.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct IMessageDefine
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CMessageDVDInfo
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CMessageInfo
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CDataForConvertFile
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CCopyToGoList
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CPSPMgr
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CITunesDBMgr
{
}

/// <summary>
/// Progress of the running job, read by the status bar: bytes (or steps) done of the total, and
/// the job's state.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CBurningStatusInfo
{
    public long m_nDone;
    public long m_nTotal;
    public BURN_STATE m_eState;
}

internal enum BURN_STATE
{
    BURN_IDLE = 0,
    BURN_RUNNING = 1,
    BURN_DONE = 2,
    BURN_FAILED = 3,
    BURN_CANCELLED = 4
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CBurnManager
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CDrvManager
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CDVDMgr
{
}

/// <summary>The native global service: the same blocks Module1 hands out.</summary>
internal class CGlobalService
{
    private static readonly CGlobalService s_instance = new CGlobalService();

    public static CGlobalService GetInstance()
    {
        return s_instance;
    }

    public unsafe CMainDataMgr* GetMainDataMgr()
    {
        return Module1.GetMainDataMgr();
    }

    public unsafe CDVDCopyApp* AfxGetApp()
    {
        return Module1.AfxGetApp();
    }
}

namespace std
{
    /// <summary>The C++ standard allocator: count elements of T in native memory.</summary>
    internal static class allocator<T> where T : unmanaged
    {
        public static unsafe T* allocate(uint nCount)
        {
            return (T*)Module1.@new((uint)(nCount * sizeof(T)));
        }
    }
}
