// Stand-in for the native convert file engine: the page's list (CDataForConvertFile: files, the
// video files of added folders and web addresses, each with its size), its destinations (the
// OutputFolder setting and folders the user browses to), the message object (CMessageInfo) the
// engine reports each added entry back through, and the job that "converts" the listed entries by
// copying (web addresses: downloading) them into the destination through CStubJob.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

internal static unsafe partial class Module1
{
    /// <summary>The video files the add dialog offers and an added folder gives.</summary>
    internal const string ConvertFileVideoPatterns = "*.avi;*.mpg;*.mpeg;*.mp4;*.m4v;*.mov;*.wmv;*.asf;*.flv;*.mkv;*.vob;*.ts;*.m2ts;*.mts;*.3gp;*.divx";

    /// <summary>A listed entry: a file (kind 0), a video of an added folder (1) or a web address (2).</summary>
    private class CConvertFileEntry
    {
        public int m_nId;
        public string m_strPath;
        public int m_nKind;
        public long m_nSize;
    }

    private class CConvertFileData
    {
        public List<CConvertFileEntry> m_entries = new List<CConvertFileEntry>();
        public List<string> m_targets = new List<string>();
        public int m_nTarget;
        public int m_nNextId;
        public IMessageDefine* m_pMsg;
    }

    private static CDataForConvertFile* s_pConvertFileData;

    /// <summary>The page's list; its first destination is the OutputFolder setting.</summary>
    internal static CDataForConvertFile* CDataForConvertFile_ctor()
    {
        CConvertFileData data = new CConvertFileData();
        data.m_targets.Add(GetOutputFolder());
        s_pConvertFileData = NewBlock<CDataForConvertFile>(data);
        return s_pConvertFileData;
    }

    /// <summary>The first destination of the convert pages: the OutputFolder setting.</summary>
    internal static string GetOutputFolder()
    {
        return Environment.ExpandEnvironmentVariables(CStubSettings.Get("OutputFolder", "%USERPROFILE%\\Videos\\Converted"));
    }

    private static CConvertFileData ConvertFileData(CDataForConvertFile* pData)
    {
        return GetState<CConvertFileData>(pData);
    }

    /// <summary>The message object: the page's handler of each added entry (path, kind).</summary>
    internal static CMessageInfo* CMessageInfo_ctor(Action<string, int> onEntryAdded)
    {
        return NewBlock<CMessageInfo>(onEntryAdded);
    }

    public static void CDataForConvertFile_delDtor(CDataForConvertFile* pData, uint nFlags)
    {
        if (s_pConvertFileData == pData)
            s_pConvertFileData = null;
        if ((nFlags & 1) != 0)
            delete(pData);
    }

    public static void CMessageInfo_delDtor(CMessageInfo* pMsg, uint nFlags)
    {
        if ((nFlags & 1) != 0)
            delete(pMsg);
    }

    /// <summary>The message object the entries added to the list are reported through.</summary>
    public static void SetConvertFileMessage(CDataForConvertFile* pData, IMessageDefine* pMsg)
    {
        ConvertFileData(pData).m_pMsg = pMsg;
    }

    /// <summary>
    /// Adds files, the video files of folders and web addresses (sized by their server), each
    /// reported through the message object SetConvertFileMessage set.
    /// </summary>
    internal static void AddConvertFiles(CDataForConvertFile* pData, string[] paths)
    {
        AddConvertFiles(pData, paths, 0, ConvertFileData(pData).m_pMsg);
    }

    private static void AddConvertFiles(CDataForConvertFile* pData, IEnumerable<string> paths, int nKind, IMessageDefine* pMsg)
    {
        CConvertFileData data = ConvertFileData(pData);
        foreach (string strPath in paths)
        {
            Uri uri;
            if (Directory.Exists(strPath))
            {
                AddConvertFiles(pData, VideoFilesOf(strPath), 1, pMsg);
                continue;
            }
            CConvertFileEntry entry = new CConvertFileEntry { m_nId = data.m_nNextId++, m_strPath = strPath, m_nKind = nKind };
            if (Uri.TryCreate(strPath, UriKind.Absolute, out uri) && uri.Scheme.StartsWith("http"))
            {
                entry.m_nKind = 2;
                WebRequest request = WebRequest.Create(uri);
                request.Method = "HEAD";
                using (WebResponse response = request.GetResponse())
                    entry.m_nSize = Math.Max(response.ContentLength, 0);
            }
            else
                entry.m_nSize = new FileInfo(strPath).Length;
            data.m_entries.Add(entry);
            GetState<Action<string, int>>(pMsg)(strPath, entry.m_nKind);
        }
    }

    private static string[] VideoFilesOf(string strFolder)
    {
        return Array.FindAll(Directory.GetFiles(strFolder), f => (ConvertFileVideoPatterns + ";").Contains("*" + Path.GetExtension(f).ToLowerInvariant() + ";"));
    }

    /// <summary>Add folder: the video files of the folder the user picks, reported through pMsg.</summary>
    public static void AddConvertFolder(CDataForConvertFile* pData, IMessageDefine* pMsg)
    {
        string strFolder = BrowseFolder(LoadShellString(1818));
        if (strFolder != null)
            AddConvertFiles(pData, VideoFilesOf(strFolder), 1, pMsg);
    }

    /// <summary>The list position of the entry with the id; -1 when none has it.</summary>
    public static int FindConvertFile(CDataForConvertFile* pData, int nId)
    {
        return ConvertFileData(pData).m_entries.FindIndex(entry => entry.m_nId == nId);
    }

    public static void RemoveConvertFile(CDataForConvertFile* pData, int nIndex)
    {
        ConvertFileData(pData).m_entries.RemoveAt(nIndex);
    }

    /// <summary>Removes the entries at the positions, given in descending order so each stays valid.</summary>
    public static void RemoveConvertFiles(CDataForConvertFile* pData, int nCount, int* pIndices)
    {
        for (int i = 0; i < nCount; i++)
            RemoveConvertFile(pData, pIndices[i]);
    }

    /// <summary>Reads the listed files' sizes again (a file gone counts 0; web addresses keep theirs).</summary>
    public static void UpdateConvertFileSizes(CMainDataMgr* pMgr)
    {
        foreach (CConvertFileEntry entry in ConvertFileData(s_pConvertFileData).m_entries)
            if (entry.m_nKind != 2)
                entry.m_nSize = File.Exists(entry.m_strPath) ? new FileInfo(entry.m_strPath).Length : 0;
    }

    internal static long GetConvertFilesSize(CDataForConvertFile* pData)
    {
        long nSize = 0;
        foreach (CConvertFileEntry entry in ConvertFileData(pData).m_entries)
            nSize += entry.m_nSize;
        return nSize;
    }

    internal static string GetConvertFile(CDataForConvertFile* pData, int nIndex)
    {
        return ConvertFileData(pData).m_entries[nIndex].m_strPath;
    }

    internal static List<string> GetConvertFileTargets(CDataForConvertFile* pData, out int nTarget)
    {
        nTarget = ConvertFileData(pData).m_nTarget;
        return ConvertFileData(pData).m_targets;
    }

    /// <summary>Makes the folder the destination, adding it to the destinations when new.</summary>
    internal static void SetConvertFileTarget(CDataForConvertFile* pData, string strFolder)
    {
        CConvertFileData data = ConvertFileData(pData);
        if (!data.m_targets.Contains(strFolder))
            data.m_targets.Add(strFolder);
        data.m_nTarget = data.m_targets.IndexOf(strFolder);
    }

    /// <summary>
    /// Converts the listed entries into destination\profile (the page's own; none: the
    /// destination): files are copied, web addresses downloaded, with the bytes as progress;
    /// false when the list is empty or another job runs.
    /// </summary>
    internal static bool ConvertFiles(CDataForConvertFile* pData, string strProfile)
    {
        CConvertFileData data = ConvertFileData(pData);
        List<CConvertFileEntry> entries = new List<CConvertFileEntry>(data.m_entries);
        string strTarget = Path.Combine(data.m_targets[data.m_nTarget], strProfile ?? "");
        return entries.Count > 0 && CStubJob.Start(GetConvertFilesSize(pData), job =>
        {
            Directory.CreateDirectory(strTarget);
            foreach (CConvertFileEntry entry in entries)
            {
                if (job.Cancelled)
                    break;
                if (entry.m_nKind != 2)
                {
                    job.CopyFile(entry.m_strPath, Path.Combine(strTarget, Path.GetFileName(entry.m_strPath)));
                    continue;
                }
                using (Stream src = WebRequest.Create(entry.m_strPath).GetResponse().GetResponseStream())
                using (FileStream dst = File.Create(Path.Combine(strTarget, Path.GetFileName(new Uri(entry.m_strPath).LocalPath))))
                    job.CopyStream(src, dst);
            }
        }) != null;
    }
}
