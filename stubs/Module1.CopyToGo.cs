// Stand-in for the native copy-to-go engine: the video list (the files of the VideoFolder setting,
// default the user's Videos folder), the portable devices (removable volumes present plus the
// DeviceFolders setting), the iPod (iTunes database) and PSP managers with the file kinds each
// device takes, and the copy of the checked videos to a device's folder through CStubJob.
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>A video of the copy-to-go list.</summary>
internal class CCopyToGoItem
{
    public int m_nId;
    public string m_strPath;
    public string m_strName;
    public string m_strDuration;
    public long m_nSize;
    public bool m_bChecked;
}

internal class CCopyToGoListData
{
    public List<CCopyToGoItem> m_items = new List<CCopyToGoItem>();
    public long m_nCheckedSize;
}

internal static unsafe partial class Module1
{
    /// <summary>The list of the video folder's files; the shell gives each one's length.</summary>
    internal static CCopyToGoList* CCopyToGoList_ctor()
    {
        CCopyToGoListData list = new CCopyToGoListData();
        string strFolder = Environment.ExpandEnvironmentVariables(CStubSettings.Get("VideoFolder", Environment.GetFolderPath(Environment.SpecialFolder.MyVideos)));
        if (Directory.Exists(strFolder))
        {
            foreach (string strFile in Directory.GetFiles(strFolder))
            {
                CCopyToGoItem item = new CCopyToGoItem();
                item.m_nId = list.m_items.Count;
                item.m_strPath = strFile;
                item.m_strName = Path.GetFileNameWithoutExtension(strFile);
                item.m_strDuration = GetVideoDuration(strFile);
                item.m_nSize = new FileInfo(strFile).Length;
                list.m_items.Add(item);
            }
        }
        return NewBlock<CCopyToGoList>(list);
    }

    /// <summary>The PSP takes MP4 and AVI video.</summary>
    internal static CPSPMgr* CPSPMgr_ctor()
    {
        return NewBlock<CPSPMgr>(new[] { ".mp4", ".avi" });
    }

    /// <summary>The iPod takes MP4, M4V and MOV video.</summary>
    internal static CITunesDBMgr* CITunesDBMgr_ctor()
    {
        return NewBlock<CITunesDBMgr>(new[] { ".mp4", ".m4v", ".mov" });
    }

    /// <summary>True when the device of the manager (PSP or iTunes) takes the file's kind.</summary>
    internal static bool IsDeviceFile(void* pMgr, string strFile)
    {
        return Array.IndexOf(GetState<string[]>(pMgr), Path.GetExtension(strFile).ToLowerInvariant()) >= 0;
    }

    internal static List<CCopyToGoItem> GetCopyToGoItems(CCopyToGoList* pList)
    {
        return GetState<CCopyToGoListData>(pList).m_items;
    }

    private static CCopyToGoItem FindCopyToGoItem(CCopyToGoList* pList, int nItem)
    {
        return GetCopyToGoItems(pList).Find(item => item.m_nId == nItem);
    }

    internal static void DeleteCopyToGoItem(CCopyToGoList* pList, int nItem)
    {
        GetCopyToGoItems(pList).Remove(FindCopyToGoItem(pList, nItem));
    }

    /// <summary>The name the video gets on the device.</summary>
    internal static void SetCopyToGoName(CCopyToGoList* pList, int nItem, string strName)
    {
        FindCopyToGoItem(pList, nItem).m_strName = strName;
    }

    /// <summary>Checks or unchecks the item.</summary>
    public static void CheckCopyToGoItem(CCopyToGoList* pList, int nItem, int bChecked)
    {
        FindCopyToGoItem(pList, nItem).m_bChecked = bChecked != 0;
    }

    /// <summary>Recomputes the total size of the checked items.</summary>
    public static void UpdateCopyToGoCheckedSize(CCopyToGoList* pList)
    {
        CCopyToGoListData list = GetState<CCopyToGoListData>(pList);
        list.m_nCheckedSize = 0;
        foreach (CCopyToGoItem item in list.m_items)
            if (item.m_bChecked)
                list.m_nCheckedSize += item.m_nSize;
    }

    /// <summary>The total UpdateCopyToGoCheckedSize computed last.</summary>
    internal static long GetCopyToGoCheckedSize(CCopyToGoList* pList)
    {
        return GetState<CCopyToGoListData>(pList).m_nCheckedSize;
    }

    /// <summary>
    /// Copies the checked items into the folder, each under its name, with the bytes copied as
    /// progress; false when none is checked or another job runs.
    /// </summary>
    internal static bool StartCopyToGo(CCopyToGoList* pList, string strFolder)
    {
        UpdateCopyToGoCheckedSize(pList);
        List<CCopyToGoItem> items = GetCopyToGoItems(pList).FindAll(item => item.m_bChecked);
        return items.Count > 0 && CStubJob.Start(GetCopyToGoCheckedSize(pList), job =>
        {
            foreach (CCopyToGoItem item in items)
                if (!job.Cancelled)
                    job.CopyFile(item.m_strPath, Path.Combine(strFolder, item.m_strName + Path.GetExtension(item.m_strPath)));
        }) != null;
    }

    /// <summary>The devices to copy to: removable volumes present, then the DeviceFolders setting.</summary>
    internal static List<string> GetCopyToGoDevices()
    {
        List<string> devices = new List<string>();
        foreach (DriveInfo drive in DriveInfo.GetDrives())
            if (drive.DriveType == DriveType.Removable && drive.IsReady)
                devices.Add(drive.Name);
        foreach (string strFolder in CStubSettings.GetList("DeviceFolders"))
            devices.Add(Environment.ExpandEnvironmentVariables(strFolder));
        return devices;
    }

    /// <summary>The root ("E:\") of the lowest drive in a volume broadcast's unit mask.</summary>
    public static string GetDiscLabel(uint nUnitMask)
    {
        for (int i = 0; i < 26; i++)
            if ((nUnitMask & (1u << i)) != 0)
                return (char)('A' + i) + ":\\";
        return "";
    }
}
