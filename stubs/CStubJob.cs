// Stand-in for the native engine's worker: a job (convert, copy, burn, erase) runs on a thread,
// copying or deleting real files, and reports bytes (or steps) done of the total into the
// CBurningStatusInfo block that the status bar owns. One job runs at a time.
using System;
using System.IO;
using System.Threading;

internal unsafe class CStubJob
{
    private static CStubJob s_current;
    private static CBurningStatusInfo* s_pStatus;

    private readonly Action<CStubJob> m_work;
    private volatile bool m_bCancel;
    private long m_nDone;
    private long m_nTotal;
    private BURN_STATE m_eState;
    private Thread m_thread;

    private CStubJob(long nTotal, Action<CStubJob> work)
    {
        m_nTotal = nTotal;
        m_work = work;
        m_eState = BURN_STATE.BURN_RUNNING;
    }

    /// <summary>The block progress is written to; the status bar sets it when it creates it.</summary>
    public static CBurningStatusInfo* Status
    {
        get { return s_pStatus; }
        set { s_pStatus = value; Report(); }
    }

    public static CStubJob Current
    {
        get { return s_current; }
    }

    public static bool IsRunning
    {
        get { CStubJob job = s_current; return job != null && job.m_eState == BURN_STATE.BURN_RUNNING; }
    }

    public bool Cancelled
    {
        get { return m_bCancel; }
    }

    public BURN_STATE State
    {
        get { return m_eState; }
    }

    /// <summary>
    /// Starts the work on a thread; nTotal is the amount the work will Advance by in all. Refused
    /// (null) while another job runs.
    /// </summary>
    public static CStubJob Start(long nTotal, Action<CStubJob> work)
    {
        if (IsRunning)
            return null;
        CStubJob job = new CStubJob(nTotal, work);
        s_current = job;
        Report();
        job.m_thread = new Thread(job.Run);
        job.m_thread.IsBackground = true;
        job.m_thread.Start();
        return job;
    }

    /// <summary>Asks the running job to stop; true when there was one.</summary>
    public static bool Stop()
    {
        CStubJob job = s_current;
        if (job == null || job.m_eState != BURN_STATE.BURN_RUNNING)
            return false;
        job.m_bCancel = true;
        return true;
    }

    public void Advance(long nAmount)
    {
        Interlocked.Add(ref m_nDone, nAmount);
        Report();
    }

    /// <summary>Copies the file in blocks, advancing by each block; stops early when cancelled.</summary>
    public void CopyFile(string strSource, string strTarget)
    {
        string strDir = Path.GetDirectoryName(strTarget);
        if (!string.IsNullOrEmpty(strDir))
            Directory.CreateDirectory(strDir);
        using (FileStream src = File.OpenRead(strSource))
        using (FileStream dst = File.Create(strTarget))
            CopyStream(src, dst);
    }

    /// <summary>
    /// Copies to the end of src, or nLength bytes of it, advancing by each block; gives the bytes
    /// copied.
    /// </summary>
    public long CopyStream(Stream src, Stream dst, long nLength = long.MaxValue)
    {
        byte[] buffer = new byte[64 * 1024];
        long nCopied = 0;
        int nRead;
        while (!m_bCancel && nCopied < nLength && (nRead = src.Read(buffer, 0, (int)Math.Min(buffer.Length, nLength - nCopied))) > 0)
        {
            dst.Write(buffer, 0, nRead);
            nCopied += nRead;
            Advance(nRead);
        }
        return nCopied;
    }

    private void Run()
    {
        try
        {
            m_work(this);
            m_eState = m_bCancel ? BURN_STATE.BURN_CANCELLED : BURN_STATE.BURN_DONE;
        }
        catch (Exception)
        {
            m_eState = BURN_STATE.BURN_FAILED;
        }
        Report();
    }

    private static void Report()
    {
        CStubJob job = s_current;
        if (s_pStatus == null)
            return;
        if (job == null)
        {
            s_pStatus->m_nDone = 0;
            s_pStatus->m_nTotal = 0;
            s_pStatus->m_eState = BURN_STATE.BURN_IDLE;
            return;
        }
        s_pStatus->m_nDone = Interlocked.Read(ref job.m_nDone);
        s_pStatus->m_nTotal = job.m_nTotal;
        s_pStatus->m_eState = job.m_eState;
    }
}
