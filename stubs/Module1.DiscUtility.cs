// Stand-in for the disc engine's burn manager and drive manager (a device, not rebuilt): the drives
// are the machine's optical drives plus the folders DriveFolders names in settings.ini; a copy
// copies the source's files to the target folder (or packs them into an image file, or unpacks
// one), an erase empties the target folder. Both run as a CStubJob. Also the OLE date and span.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal static unsafe partial class Module1
{
    /// <summary>The drive manager's state: its drives' folders, the chosen source and target.</summary>
    private class CStubDrives
    {
        public List<string> m_drives = new List<string>();
        public int m_nSource = -1;
        public int m_nTarget = -1;
    }

    /// <summary>Constructs the burn manager in place; its first 4 bytes hold its drive manager.</summary>
    public static CBurnManager* CBurnManager_ctor(CBurnManager* p)
    {
        CStubDrives drives = new CStubDrives();
        foreach (DriveInfo drive in DriveInfo.GetDrives())
            if (drive.DriveType == DriveType.CDRom)
                drives.m_drives.Add(drive.RootDirectory.FullName);
        foreach (string strFolder in CStubSettings.GetList("DriveFolders"))
            drives.m_drives.Add(Directory.CreateDirectory(Environment.ExpandEnvironmentVariables(strFolder)).FullName);
        *(CDrvManager**)p = NewBlock<CDrvManager>(drives);
        return p;
    }

    /// <summary>Destructs the burn manager (frees its drive manager); the caller deletes the block.</summary>
    public static void CBurnManager_dtor(CBurnManager* p)
    {
        delete(GetDrvManager(p));
    }

    public static CDrvManager* GetDrvManager(CBurnManager* pBurnMgr)
    {
        return *(CDrvManager**)pBurnMgr;
    }

    /// <summary>The source drive's index (-1: none, the source is an image file).</summary>
    public static int GetSourceDrive(CDrvManager* pDrvMgr)
    {
        return GetState<CStubDrives>(pDrvMgr).m_nSource;
    }

    /// <summary>The target drive's index.</summary>
    public static int GetTargetDrive(CDrvManager* pDrvMgr)
    {
        return GetState<CStubDrives>(pDrvMgr).m_nTarget;
    }

    internal static void SetDrives(CDrvManager* pDrvMgr, int nSource, int nTarget)
    {
        GetState<CStubDrives>(pDrvMgr).m_nSource = nSource;
        GetState<CStubDrives>(pDrvMgr).m_nTarget = nTarget;
    }

    internal static string[] GetDriveNames(CDrvManager* pDrvMgr)
    {
        return GetState<CStubDrives>(pDrvMgr).m_drives.ToArray();
    }

    /// <summary>1 when the drive holds nothing (or no disc).</summary>
    internal static int IsDiscBlank(CDrvManager* pDrvMgr, int nDrive)
    {
        return ListFiles(GetState<CStubDrives>(pDrvMgr).m_drives[nDrive], false).Length == 0 ? 1 : 0;
    }

    /// <summary>
    /// Starts erasing the target drive: quick deletes its top-level entries, full deletes every
    /// file one by one, then the folders. -1 when another job runs.
    /// </summary>
    public static int EraseDisc(CDrvManager* pDrvMgr, int bFullErase)
    {
        string strDrive = GetState<CStubDrives>(pDrvMgr).m_drives[GetTargetDrive(pDrvMgr)];
        string[] entries = ListFiles(strDrive, bFullErase != 0);
        CStubJob job = CStubJob.Start(entries.Length, j =>
        {
            foreach (string strEntry in entries.TakeWhile(s => !j.Cancelled))
            {
                if (Directory.Exists(strEntry))
                    Directory.Delete(strEntry, true);
                else
                    File.Delete(strEntry);
                j.Advance(1);
            }
            foreach (string strDir in Directory.GetDirectories(strDrive).TakeWhile(s => !j.Cancelled))
                Directory.Delete(strDir, true);
        });
        return job == null ? -1 : 0;
    }

    /// <summary>
    /// Starts copying the source (drive GetSourceDrive, or the image file strSourceImage) nCopies
    /// times onto the target (drive GetTargetDrive, or the image file strTargetImage): drive to drive
    /// copies the files, drive to image packs them, image to drive unpacks them, image to image copies
    /// the file.
    /// -1 when another job runs.
    /// </summary>
    internal static int StartDiscCopy(CDrvManager* pDrvMgr, string strSourceImage, string strTargetImage, int nCopies)
    {
        CStubDrives drives = GetState<CStubDrives>(pDrvMgr);
        string strSource = strSourceImage ?? drives.m_drives[drives.m_nSource];
        string strTarget = strTargetImage ?? drives.m_drives[drives.m_nTarget];
        string[] files = strSourceImage != null ? new[] { strSourceImage } : ListFiles(strSource, true);
        CStubJob job = CStubJob.Start(files.Sum(f => new FileInfo(f).Length) * nCopies, j =>
        {
            for (int i = 0; i < nCopies && !j.Cancelled; i++)
            {
                if (strSourceImage != null && strTargetImage == null)
                    UnpackImage(j, strSourceImage, strTarget);
                else if (strSourceImage == null && strTargetImage != null)
                    PackImage(j, strSource, files, strTargetImage);
                else
                    foreach (string strFile in files.TakeWhile(s => !j.Cancelled))
                        j.CopyFile(strFile, strTargetImage ?? Path.Combine(strTarget, RelativePath(strFile, strSource)));
            }
        });
        return job == null ? -1 : 0;
    }

    /// <summary>Percent done of the current (or last) job, from the status block.</summary>
    internal static double GetJobPercent()
    {
        CBurningStatusInfo* p = CStubJob.Status;
        return p == null || p->m_nTotal == 0 ? 0 : 100.0 * p->m_nDone / p->m_nTotal;
    }

    /// <summary>A drive's files (all, or its top-level entries); none when it is not there.</summary>
    private static string[] ListFiles(string strDir, bool bAll)
    {
        if (!Directory.Exists(strDir))
            return new string[0];
        return bAll ? Directory.GetFiles(strDir, "*", SearchOption.AllDirectories) : Directory.GetFileSystemEntries(strDir);
    }

    private static string RelativePath(string strFile, string strRoot)
    {
        return strFile.Substring(strRoot.Length).TrimStart(Path.DirectorySeparatorChar);
    }

    /// <summary>An image holds, per file, its relative path, its length and its bytes.</summary>
    private static void PackImage(CStubJob job, string strSource, string[] files, string strImage)
    {
        using (BinaryWriter writer = new BinaryWriter(File.Create(strImage)))
            foreach (string strFile in files.TakeWhile(s => !job.Cancelled))
                using (FileStream src = File.OpenRead(strFile))
                {
                    writer.Write(RelativePath(strFile, strSource));
                    writer.Write(src.Length);
                    job.CopyStream(src, writer.BaseStream);
                }
    }

    private static void UnpackImage(CStubJob job, string strImage, string strTarget)
    {
        using (FileStream src = File.OpenRead(strImage))
        using (BinaryReader reader = new BinaryReader(src))
            while (src.Position < src.Length && !job.Cancelled)
            {
                long nPos = src.Position;
                string strFile = Path.Combine(strTarget, reader.ReadString());
                long nLength = reader.ReadInt64();
                job.Advance(src.Position - nPos);
                Directory.CreateDirectory(Path.GetDirectoryName(strFile));
                using (FileStream dst = File.Create(strFile))
                    if (job.CopyStream(src, dst, nLength) < nLength && !job.Cancelled)
                        throw new EndOfStreamException();
            }
    }

    /// <summary>Constructs the date in place as the current time.</summary>
    public static COleDateTime* COleDateTime_ctor(COleDateTime* p)
    {
        p->m_dt = DateTime.Now.ToOADate();
        p->m_status = 0;
        return p;
    }

    /// <summary>Constructs the span in place as zero.</summary>
    public static COleDateTimeSpan* COleDateTimeSpan_ctor(COleDateTimeSpan* p)
    {
        p->m_span = 0;
        p->m_status = 0;
        return p;
    }
}
