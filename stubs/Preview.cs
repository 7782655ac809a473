// Stand-in for the native video preview: the renderer window (CPreviewWnd) and the preview's data
// (CDataForPreview). Both blocks share one CPreviewState: play, pause or stop, the video and its
// position, volume, mute and the start of the video cut. The window is the plain child window the
// preview host creates; it shows that state as text and decodes nothing. What it plays is the
// data manager's current video (Module1.GetCurrentVideo); full screen shows it in the machine's
// player.
using System;
using System.IO;
using System.Runtime.InteropServices;

internal class CPreviewState
{
    public IntPtr m_hWnd;
    /// 0 stopped, 1 playing, 2 paused.
    public int m_nPlay;
    /// The video the position is of.
    public string m_strVideo;
    /// Position on the 0..100 scale of the playback slider.
    public int m_nPos;
    public int m_nVolume = 100;
    public int m_bMute;
    public int m_nLoopStart;

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern bool SetWindowTextW(IntPtr hWnd, string lpString);

    /// <summary>The window shows the state, the video (a DVD's title by its first file) and the sound.</summary>
    public void Show()
    {
        int nType;
        string strVideo = Module1.GetCurrentVideo(out nType);
        string str = Module1.LoadShellString(1743 + m_nPlay) + "  " + Path.GetFileName(strVideo ?? "") + "  " + m_nPos + "%  ";
        str += (m_bMute != 0) ? Module1.LoadShellString(1747) : Module1.LoadShellString(1746) + " " + m_nVolume;
        SetWindowTextW(m_hWnd, str);
    }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal unsafe struct CPreviewWnd
{
    [DllImport("user32.dll", EntryPoint = "DestroyWindow")]
    private static extern bool DestroyWindowW(IntPtr hWnd);

    [DllImport("user32.dll", EntryPoint = "ShowWindow")]
    private static extern bool ShowWindowW(IntPtr hWnd, int nCmdShow);

    /// <summary>The renderer of the child window hWnd.</summary>
    internal static CPreviewWnd* Create(IntPtr hWnd)
    {
        CPreviewState state = new CPreviewState();
        state.m_hWnd = hWnd;
        state.Show();
        return Module1.NewBlock<CPreviewWnd>(state);
    }

    private CPreviewState State
    {
        get { fixed (CPreviewWnd* p = &this) return Module1.GetState<CPreviewState>(p); }
    }

    public static void DestroyWindow(int nHwnd) { DestroyWindowW((IntPtr)nHwnd); }
    public int ShowWindow(int nCmdShow) { return ShowWindowW(State.m_hWnd, nCmdShow) ? 1 : 0; }
    public void MuteAudio(int bMute) { State.m_bMute = bMute; State.Show(); }
    public void SetAudioVolume(int nVolume) { State.m_nVolume = nVolume; State.Show(); }
    public int IsAudioMute() { return State.m_bMute; }

    /// <summary>The current video's type: 0 DVD, 1 a stream (AVCHD's VC-1, a video file).</summary>
    public int GetSourceType()
    {
        int nType;
        Module1.GetCurrentVideo(out nType);
        return nType;
    }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal unsafe struct CDataForPreview
{
    /// <summary>The data that plays into the renderer pWnd; both share its state.</summary>
    internal static CDataForPreview* Create(CPreviewWnd* pWnd)
    {
        return Module1.NewBlock<CDataForPreview>(Module1.GetState<CPreviewState>(pWnd));
    }

    private CPreviewState State
    {
        get { fixed (CDataForPreview* p = &this) return Module1.GetState<CPreviewState>(p); }
    }

    /// <summary>The current video at the state and position; with no video it stays stopped.</summary>
    private void Set(int nPlay, int nPos)
    {
        int nType;
        State.m_strVideo = Module1.GetCurrentVideo(out nType);
        State.m_nPlay = (State.m_strVideo == null) ? 0 : nPlay;
        State.m_nPos = nPos;
        State.Show();
    }

    /// <summary>The position reached in the current video; a video picked since starts at 0.</summary>
    private int CurPos()
    {
        int nType;
        return (Module1.GetCurrentVideo(out nType) == State.m_strVideo) ? State.m_nPos : 0;
    }

    public int IsPlaying() { return (State.m_nPlay == 1) ? 1 : 0; }
    public void PlayCur() { Set(1, CurPos()); }
    public void PauseCur() { Set((State.m_nPlay == 1) ? 2 : State.m_nPlay, CurPos()); }
    public void StopCur() { Set(0, 0); }
    public void SetCurVC1Pos(int nPos) { Set(State.m_nPlay, nPos); }
    public void SetCurPosition(int nPos) { Set(State.m_nPlay, nPos); }

    /// <summary>Full screen: the current video in the machine's player.</summary>
    public void OnFullScreen()
    {
        int nType;
        string strVideo = Module1.GetCurrentVideo(out nType);
        if (!string.IsNullOrEmpty(strVideo))
            Module1.ShowInViewer(strVideo);
    }

    public void GetCurVideoAndType(int* pnVideoType, NativeInterop.CStringA* strFileName)
    {
        Module1.SetString(strFileName, Module1.GetCurrentVideo(out *pnVideoType));
    }

    /// <summary>The current video becomes of that type, from its start.</summary>
    public void SetCurTypeTitleAndChapter(int nVideoType, int nCurTitle, int nCurChapter)
    {
        int nType;
        Module1.SetCurrentVideo(Module1.GetCurrentVideo(out nType), nVideoType);
        Set(State.m_nPlay, 0);
    }

    /// <summary>After a cut slider is let go, playback loops from the cut's start.</summary>
    public void OnPreBeginLoopPlayBack() { Set(1, State.m_nLoopStart); }

    /// <summary>The dragged cut slider's position is shown; the left one marks the loop's start.</summary>
    public void OnDragingVideoCutSlider(int nLeftPos, int nRightPos, bool bLeftDrag)
    {
        State.m_nLoopStart = nLeftPos;
        Set(State.m_nPlay, bLeftDrag ? nLeftPos : nRightPos);
    }

    /// <summary>The disc's navigator: the current video plays from its start.</summary>
    public void OnNavigator(CPoint pt)
    {
        Set(1, 0);
    }
}
