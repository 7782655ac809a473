// Stand-in for the native disc engine of the Convert DVD and Convert AVCHD pages: sources (ready
// optical drives, a DVD/AVCHD folder, image files), the open source's titles read from its files,
// scope and title choices, the size plan against the target size, destinations (OutputFolder and
// browsed folders), and the job that copies the chosen titles' files through CStubJob. One state
// per page, the one the app's current task (offset 172) names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal static unsafe partial class Module1
{
    private const int DVDHardDiskSource = 24;
    private const int DVDFirstImageSource = 1000;
    private const long DVDMegaByte = 1024 * 1024;

    /// <summary>A title: its files, their size, the user's check (customize).</summary>
    private class CDVDTitle
    {
        public string m_strName;
        public string[] m_files;
        public long m_nSize;
        public bool m_bChecked;
    }

    /// <summary>What the engine holds for one disc page.</summary>
    private class CDVDTaskData
    {
        public bool m_bAVCHD;
        public string m_strHDFolder;
        public List<string> m_images = new List<string>();
        public int m_nImage;
        public int m_nSource = -1;
        public List<CDVDTitle> m_titles = new List<CDVDTitle>();
        public string[] m_menu = new string[0];
        public int m_nMainTitle = -1;
        public uint m_nScope = 1150;
        public bool m_bMenu;
        public List<string> m_chosen = new List<string>();
        public int m_nSourceMB;
        public List<string> m_targets = new List<string>();
        public int m_nTarget;
    }

    private static readonly CDVDTaskData[] s_dvdTasks = { new CDVDTaskData(), new CDVDTaskData { m_bAVCHD = true } };
    private static CDVDMgr* s_pDVDMgr;

    /// <summary>The state of the page the app's current task names: AVCHD (1), else DVD.</summary>
    private static CDVDTaskData DVDTask
    {
        get { return s_dvdTasks[AfxGetApp()->m_eCurrentTaskType == Task_Type.Task_ConvertAVCHD ? 1 : 0]; }
    }

    private static long DVDSize(IEnumerable<string> files)
    {
        return files.Sum(f => new FileInfo(f).Length);
    }

    /// <summary>The source's root: a drive (id = its letter), the hard disk folder or an image.</summary>
    private static string DVDSourcePath(CDVDTaskData task, int nId)
    {
        if (nId == DVDHardDiskSource)
            return task.m_strHDFolder;
        if (nId >= DVDFirstImageSource)
            return task.m_images[nId - DVDFirstImageSource];
        return nId < 0 ? null : (char)nId + ":\\";
    }

    /// <summary>
    /// Opens the source: an image file is one title; a DVD title set nn is VTS_nn_1.VOB, _2...
    /// (VIDEO_TS.VOB, VTS_nn_0.VOB are menus); an AVCHD stream file is a title. The largest title is
    /// the main movie, which the preview is handed.
    /// </summary>
    private static void OpenDVDSource(CDVDTaskData task, int nId)
    {
        string strPath = DVDSourcePath(task, nId);
        task.m_nSource = nId;
        task.m_titles.Clear();
        task.m_menu = new string[0];
        if (strPath != null && File.Exists(strPath))
            AddDVDTitle(task, Path.GetFileName(strPath), new[] { strPath });
        else if (strPath != null && !task.m_bAVCHD)
        {
            string strDir = Directory.Exists(Path.Combine(strPath, "VIDEO_TS")) ? Path.Combine(strPath, "VIDEO_TS") : strPath;
            string[] vobs = Directory.GetFiles(strDir, "*.VOB");
            Array.Sort(vobs, StringComparer.OrdinalIgnoreCase);
            Func<string, bool> isTitlePart = f => Path.GetFileName(f).StartsWith("VTS_", StringComparison.OrdinalIgnoreCase) && !f.EndsWith("_0.VOB", StringComparison.OrdinalIgnoreCase);
            task.m_menu = vobs.Where(f => !isTitlePart(f)).ToArray();
            foreach (IGrouping<string, string> set in vobs.Where(isTitlePart).GroupBy(f => Path.GetFileName(f).Substring(0, 6).ToUpperInvariant()))
                AddDVDTitle(task, set.Key, set.ToArray());
        }
        else if (strPath != null)
        {
            string strDir = new[] { "BDMV\\STREAM", "AVCHD\\BDMV\\STREAM", "STREAM", "" }.Select(d => Path.Combine(strPath, d)).First(Directory.Exists);
            string[] streams = Array.FindAll(Directory.GetFiles(strDir), f => f.EndsWith(".mts", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".m2ts", StringComparison.OrdinalIgnoreCase));
            Array.Sort(streams, StringComparer.OrdinalIgnoreCase);
            foreach (string strFile in streams)
                AddDVDTitle(task, Path.GetFileName(strFile), new[] { strFile });
        }
        task.m_nMainTitle = task.m_titles.Count == 0 ? -1 : task.m_titles.IndexOf(task.m_titles.OrderByDescending(t => t.m_nSize).First());
        PreviewDVDTitle(GetMainDataMgr(), task.m_nMainTitle);
        ChooseDVDFiles(task);
    }

    private static void AddDVDTitle(CDVDTaskData task, string strName, string[] files)
    {
        task.m_titles.Add(new CDVDTitle { m_strName = strName, m_files = files, m_nSize = DVDSize(files) });
    }

    /// <summary>The files the job copies: menus when kept, titles by scope (all, main, checked).</summary>
    private static void ChooseDVDFiles(CDVDTaskData task)
    {
        task.m_chosen.Clear();
        if (task.m_bMenu)
            task.m_chosen.AddRange(task.m_menu);
        for (int i = 0; i < task.m_titles.Count; i++)
        {
            if (task.m_nScope == 1150U || (task.m_nScope == 1151U ? i == task.m_nMainTitle : task.m_titles[i].m_bChecked))
                task.m_chosen.AddRange(task.m_titles[i].m_files);
        }
    }

    /// <summary>Deleting destructor of the page's message object.</summary>
    public static void CMessageDVDInfo_delDtor(CMessageDVDInfo* pMsg, uint nFlags)
    {
        if ((nFlags & 1) != 0)
            delete(pMsg);
    }

    /// <summary>
    /// Lists the sources to the message's page: drives (id = letter), the hard disk folder (24),
    /// images (1000 + n); the open source is selected, or the first is opened when it is gone.
    /// </summary>
    public static void ListDVDSources(CMainDataMgr* pMgr, IMessageDefine* pMsg)
    {
        CDVDTaskData task = DVDTask;
        CConvertDVDGrid page = GetState<CConvertDVDGrid>(pMsg);
        List<KeyValuePair<int, string>> sources = new List<KeyValuePair<int, string>>();
        foreach (DriveInfo drive in DriveInfo.GetDrives())
        {
            if (drive.DriveType == DriveType.CDRom && drive.IsReady)
                sources.Add(new KeyValuePair<int, string>(drive.Name[0], drive.Name + " " + drive.VolumeLabel));
        }
        // A folder or image that is gone (its stick unplugged) is not listed; when it was open, the
        // first source is opened instead.
        if (task.m_strHDFolder != null && Directory.Exists(task.m_strHDFolder))
            sources.Add(new KeyValuePair<int, string>(DVDHardDiskSource, string.Format(LoadShellString(1783), task.m_strHDFolder)));
        for (int i = 0; i < task.m_images.Count; i++)
        {
            if (File.Exists(task.m_images[i]))
                sources.Add(new KeyValuePair<int, string>(DVDFirstImageSource + i, string.Format(LoadShellString(1784), Path.GetFileName(task.m_images[i]))));
        }
        int nIndex = sources.FindIndex(s => s.Key == task.m_nSource);
        if (nIndex < 0)
        {
            nIndex = sources.Count > 0 ? 0 : -1;
            OpenDVDSource(task, nIndex < 0 ? -1 : sources[0].Key);
        }
        foreach (KeyValuePair<int, string> source in sources)
            page.AddSourceItem(source.Value, source.Key);
        page.SelectSourceIndex(nIndex);
    }

    /// <summary>The user picked a source in the list: it is opened.</summary>
    internal static void SelectDVDSource(CMainDataMgr* pMgr, int nId)
    {
        OpenDVDSource(DVDTask, nId);
    }

    /// <summary>Browse source: the picked DVD (or AVCHD) folder is opened as the hard disk source.</summary>
    internal static int BrowseDVDFolder(CMainDataMgr* pMgr)
    {
        CDVDTaskData task = DVDTask;
        string strFolder = BrowseFolder(LoadShellString(task.m_bAVCHD ? 1782 : 1781));
        if (strFolder == null)
            return 0;
        task.m_strHDFolder = strFolder;
        OpenDVDSource(task, DVDHardDiskSource);
        return 1;
    }

    /// <summary>Add image: an image file the user picks joins the sources; 0 when cancelled.</summary>
    public static int AddDVDImage(CMainDataMgr* pMgr, IMessageDefine* pMsg)
    {
        CDVDTaskData task = DVDTask;
        Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
        dlg.Filter = LoadShellString(1780) + "|*.iso;*.img;*.bin;*.nrg;*.mdf";
        if (dlg.ShowDialog() != true)
            return 0;
        if (!task.m_images.Contains(dlg.FileName))
            task.m_images.Add(dlg.FileName);
        task.m_nImage = DVDFirstImageSource + task.m_images.IndexOf(dlg.FileName);
        return 1;
    }

    /// <summary>The image AddDVDImage picked is opened as the source, as if in a virtual drive.</summary>
    internal static void MountDVDImage(CMainDataMgr* pMgr)
    {
        OpenDVDSource(DVDTask, DVDTask.m_nImage);
    }

    /// <summary>The destinations, the OutputFolder setting first; nSel is the current one.</summary>
    internal static List<string> GetDVDTargets(CMainDataMgr* pMgr, out int nSel)
    {
        CDVDTaskData task = DVDTask;
        if (task.m_targets.Count == 0)
            task.m_targets.Add(GetOutputFolder());
        nSel = task.m_nTarget;
        return task.m_targets;
    }

    internal static void SetDVDTarget(CMainDataMgr* pMgr, int nIndex)
    {
        DVDTask.m_nTarget = nIndex;
    }

    /// <summary>Browse target: the folder the user picks becomes the current destination.</summary>
    public static int BrowseDVDTarget(CMainDataMgr* pMgr, int nFlag)
    {
        int nSel;
        List<string> targets = GetDVDTargets(pMgr, out nSel);
        string strFolder = BrowseFolder(LoadShellString(1790));
        if (strFolder == null)
            return 0;
        if (!targets.Contains(strFolder))
            targets.Add(strFolder);
        SetDVDTarget(pMgr, targets.IndexOf(strFolder));
        return 1;
    }

    /// <summary>Sets the scope; customize (1152), chosen or reset, starts with no title checked.</summary>
    public static void SetDVDScope(CMainDataMgr* pMgr, uint nScope)
    {
        CDVDTaskData task = DVDTask;
        task.m_nScope = nScope;
        if (nScope == 1152U)
            task.m_titles.ForEach(t => t.m_bChecked = false);
        ChooseDVDFiles(task);
    }

    public static uint GetDVDScope(CMainDataMgr* pMgr)
    {
        return DVDTask.m_nScope;
    }

    /// <summary>Reset: the preview goes back to the main movie.</summary>
    public static void ResetDVDPreview(CMainDataMgr* pMgr)
    {
        PreviewDVDTitle(pMgr, DVDTask.m_nMainTitle);
    }

    /// <summary>The preview is handed the title's first file (type 0 DVD, 1 AVCHD).</summary>
    internal static void PreviewDVDTitle(CMainDataMgr* pMgr, int nTitle)
    {
        CDVDTaskData task = DVDTask;
        if (nTitle >= 0 && nTitle < task.m_titles.Count)
            SetCurrentVideo(task.m_titles[nTitle].m_files[0], task.m_bAVCHD ? 1 : 0);
    }

    /// <summary>The number of titles of the open source.</summary>
    public static int GetDVDTitleCount(CMainDataMgr* pMgr)
    {
        return DVDTask.m_titles.Count;
    }

    internal static bool HasDVDMenu(CMainDataMgr* pMgr)
    {
        return DVDTask.m_menu.Length > 0;
    }

    /// <summary>Title nTitle; its duration estimated at about 4.8 Mbit/s (DVD), 16 Mbit/s (AVCHD).</summary>
    internal static string[] GetDVDTitle(CMainDataMgr* pMgr, int nTitle, out string strName, out long nSize, out int nSeconds)
    {
        CDVDTaskData task = DVDTask;
        CDVDTitle title = task.m_titles[nTitle];
        strName = title.m_strName;
        nSize = title.m_nSize;
        nSeconds = (int)(title.m_nSize / (task.m_bAVCHD ? 2000000 : 600000));
        return title.m_files;
    }

    /// <summary>A title row's check box (customize): the user's choice.</summary>
    internal static void CheckDVDTitle(CMainDataMgr* pMgr, int nTitle, bool bChecked)
    {
        CDVDTaskData task = DVDTask;
        task.m_titles[nTitle].m_bChecked = bChecked;
        ChooseDVDFiles(task);
    }

    /// <summary>1 when the output keeps the disc menu: a DVD (output mode 0).</summary>
    public static int CanKeepDVDMenu(CMainDataMgr* pMgr)
    {
        return pMgr->m_pBackupMgr->m_nOutputMode == 0 ? 1 : 0;
    }

    /// <summary>Keeps or drops the menus; ApplyDVDMenu applies it.</summary>
    public static void KeepDVDMenu(CMainDataMgr* pMgr, bool bChecked)
    {
        DVDTask.m_bMenu = bChecked;
    }

    public static void ApplyDVDMenu(CMainDataMgr* pMgr)
    {
        ChooseDVDFiles(DVDTask);
    }

    /// <summary>Nonzero for a title with no data: nothing to copy, its row is left as it is.</summary>
    public static int IsDVDTitleEmpty(CMainDataMgr* pMgr, uint nTitle)
    {
        return DVDTask.m_titles[(int)nTitle - 1].m_nSize == 0 ? 1 : 0;
    }

    /// <summary>
    /// Title nTitle's state by scope; in customize a title the user checked gets a state beyond the
    /// three, which the tree shows checked and still editable.
    /// </summary>
    public static CustomControls.CheckState GetDVDTitleState(CMainDataMgr* pMgr, int nTitle)
    {
        CDVDTaskData task = DVDTask;
        if (task.m_nScope == 1150U)
            return CustomControls.CheckState.Checked;
        if (task.m_nScope == 1151U)
            return nTitle == task.m_nMainTitle ? CustomControls.CheckState.Checked : CustomControls.CheckState.Indeterminate;
        return task.m_titles[nTitle].m_bChecked ? (CustomControls.CheckState)3 : CustomControls.CheckState.Unchecked;
    }

    /// <summary>The tree's states are set: the chosen files are taken again.</summary>
    public static void ApplyDVDTitleStates(CMainDataMgr* pMgr)
    {
        ChooseDVDFiles(DVDTask);
    }

    /// <summary>Device and DivX outputs (modes 3, 6): the chosen files are taken again.</summary>
    public static void UpdateOutputFiles(CBackupMgr* pBackupMgr)
    {
        ChooseDVDFiles(DVDTask);
    }

    /// <summary>Plans the output: the chosen files' size in MB, which GetDiscSize/GetDiscCount/GetDiscUsedSize split into discs.</summary>
    public static void PlanOutputSize(CBackupMgr* pBackupMgr)
    {
        DVDTask.m_nSourceMB = (int)((DVDSize(DVDTask.m_chosen) + DVDMegaByte - 1) / DVDMegaByte);
    }

    /// <summary>A full disc: the target size in MB.</summary>
    public static int GetDiscSize(CMainDataMgr* pMgr)
    {
        return pMgr->m_pBackupMgr->m_nTargetSize;
    }

    /// <summary>The number of discs the planned size fills (at least one).</summary>
    public static int GetDiscCount(CMainDataMgr* pMgr)
    {
        int nDiscSize = GetDiscSize(pMgr);
        return nDiscSize > 0 ? Math.Max(1, (DVDTask.m_nSourceMB + nDiscSize - 1) / nDiscSize) : 1;
    }

    /// <summary>MB on disc nIndex (1-based): the discs before the last are full.</summary>
    public static int GetDiscUsedSize(CMainDataMgr* pMgr, int nIndex)
    {
        int nDiscSize = GetDiscSize(pMgr);
        return nIndex < GetDiscCount(pMgr) ? nDiscSize : DVDTask.m_nSourceMB - nDiscSize * (nIndex - 1);
    }

    /// <summary>Nonzero while a source is open.</summary>
    public static int IsDVDSourceOpen(CBackupMgr* pBackupMgr)
    {
        return DVDTask.m_nSource != -1 ? 1 : 0;
    }

    /// <summary>The backup manager's disc reader.</summary>
    public static CDVDMgr* GetDVDMgr(CBackupMgr* pBackupMgr)
    {
        if (s_pDVDMgr == null)
            s_pDVDMgr = (CDVDMgr*)@new((uint)sizeof(CDVDMgr));
        return s_pDVDMgr;
    }

    /// <summary>
    /// A volume coming or going: the disc page on show lists its sources again (one not loaded yet
    /// lists them when it loads).
    /// </summary>
    public static void NotifyDeviceChange(CMainDataMgr* pMgr, uint nEventType, uint dwData)
    {
        CConvertDVDGrid page = CGridMgr.mainGrid == null ? null : CGridMgr.mainGrid.CurrentTaskGrid as CConvertDVDGrid;
        if (page != null && page.IsLoaded && (nEventType == 0x8000 || nEventType == 0x8004) && ((_DEV_BROADCAST_HDR*)dwData)->dbch_devicetype == 2)
            page.RefreshSourceList();
    }

    /// <summary>Copies the chosen files into destination\profile (SetProfileId); 0 when none or a job runs.</summary>
    internal static int StartDVDJob(CMainDataMgr* pMgr)
    {
        CDVDTaskData task = DVDTask;
        string[] files = task.m_chosen.ToArray();
        int nSel;
        string strDir = GetDVDTargets(pMgr, out nSel)[nSel];
        if (files.Length == 0)
            return 0;
        if (GetProfileId() < (int)GetProfileCount(pMgr->m_pProfileList + 28))
            strDir = Path.Combine(strDir, GetProfileName(GetProfile(pMgr->m_pProfileList + 24, GetProfileId())));
        return CStubJob.Start(DVDSize(files), job =>
        {
            foreach (string strFile in files)
            {
                if (!job.Cancelled)
                    job.CopyFile(strFile, Path.Combine(strDir, Path.GetFileName(strFile)));
            }
        }) != null ? 1 : 0;
    }
}
