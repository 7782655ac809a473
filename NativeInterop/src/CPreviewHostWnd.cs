/*
 * Hosts a native preview window inside WPF and forwards playback, audio, slider and navigation
 * commands to two native objects reached through raw pointers: the window (m_pPreviewWnd) and its
 * playback data (m_pDataForPreview). The constructor leaves both pointers null, and nothing here
 * assigns them, so callers must set the public fields before any command has an effect. Most
 * commands act only when both pointers are non-null and otherwise do nothing or return a default
 * of 0 or false. While playback runs, the window procedure suppresses background erasing.
 * Disposing releases the native resources before the base host is torn down.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Runtime.InteropServices;

partial class CPreviewHostWnd : HwndHost, IKeyboardInputSink
{
    private const int WM_ERASEBKGND = 0x0014;
    private const int SW_SHOW = 5;

    /// <summary>
    /// bSucceeded is set only after every assignment, so if an earlier step throws, the finally
    /// block disposes the base host before the exception propagates.
    /// </summary>
    unsafe public CPreviewHostWnd(double height, double width)
    {
        bool bSucceeded = false;
        try
        {
            m_dHeight = height;
            m_dWidth = width;
            m_pDataForPreview = null;
            m_pPreviewWnd = null;

            bSucceeded = true;
        }
        finally
        {
            //如果失败了就释放资源。
            if (!bSucceeded)
                base.Dispose(true);
        }
    }

    /// <summary>
    /// Erase requests are marked handled only while playback is active, which keeps the default
    /// erase from painting over the video; every other message returns zero with handled false, so
    /// normal processing continues.
    /// </summary>
    protected override unsafe IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
    {
        handled = false;

        //如果是擦除背景消息，且预览处于播放的状态
        if (msg == WM_ERASEBKGND
            && m_pDataForPreview != null
            && m_pDataForPreview->IsPlaying() != 0)
        {
            handled = true;
        }

        return IntPtr.Zero;
    }

    protected override unsafe void DestroyWindowCore(HandleRef hwnd)
    {
        int nHwnd = hwnd.Handle.ToInt32();
        CPreviewWnd.DestroyWindow(nHwnd);
    }

    public unsafe void OnPlay()
    {
        if (m_pPreviewWnd != null && m_pDataForPreview != null)
        {
            // The native window is shown before playback starts, so a hidden window becomes
            // visible on play; InvalidateVisual runs even when the pointers are null.
            m_pPreviewWnd->ShowWindow(SW_SHOW);
            m_pDataForPreview->PlayCur();
        }
        this.InvalidateVisual();
    }

    public unsafe void OnPause()
    {
        if (m_pPreviewWnd != null && m_pDataForPreview != null)
        {
            m_pDataForPreview->PauseCur();
        }
        this.InvalidateVisual();
    }

    public unsafe void OnStop()
    {
        if (m_pPreviewWnd != null && m_pDataForPreview != null)
        {
            m_pDataForPreview->StopCur();
        }
        this.InvalidateVisual();
    }

    public unsafe void OnFullScreen()
    {
        if (m_pPreviewWnd != null && m_pDataForPreview != null)
        {
            m_pDataForPreview->OnFullScreen();
        }
    }

    public unsafe void MuteAudio(int bMute)
    {
        if (m_pPreviewWnd != null && m_pDataForPreview != null)
        {
            m_pPreviewWnd->MuteAudio(bMute);
        }
    }

    public unsafe void SetAudioVolume(int nVolume)
    {
        if (m_pPreviewWnd != null && m_pDataForPreview != null)
        {
            m_pPreviewWnd->SetAudioVolume(nVolume);
        }
    }

    /// <summary>
    /// Marshals the result as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsAudioMute()
    {
        bool bRet=false;
        if (m_pPreviewWnd != null && m_pDataForPreview != null)
        {
            // Any nonzero native value means muted; the method returns false when either pointer
            // is null.
            int nVal=m_pPreviewWnd->IsAudioMute();
            if (nVal != 0)
                bRet=true;
            else
                bRet=false;
        }
        return bRet;
    }

    public void DeletePreviewWnd()
    {
        this.Dispose();
    }
        
    public unsafe int  GetSourceType()
    {
        // Returns 0 when either pointer is null.
        int nRet = 0;
        if (m_pPreviewWnd != null && m_pDataForPreview != null)
        {
            nRet = m_pPreviewWnd->GetSourceType();
        }
        return nRet;
    }

    public unsafe void SyncPlayBackSlider(int nPos)
    {
        if (m_pPreviewWnd != null && m_pDataForPreview != null)
        {
           // Source type 1 routes the position to SetCurVC1Pos and 0 to SetCurPosition; any other
           // type ignores the call, so nPos 500 with type 1 calls SetCurVC1Pos(500).
           int nSourceType = m_pPreviewWnd->GetSourceType();
           if (nSourceType == 1)//VC-1
           { 
              m_pDataForPreview->SetCurVC1Pos(nPos);
           }
           else if (nSourceType == 0)//DVD
           {
              m_pDataForPreview->SetCurPosition(nPos);
           }
        }
    }

    public unsafe void  GetVideoTypeAndName(int *pnVideoType, NativeInterop.CStringA *strFileName)
    { 
        // Only the data pointer is checked; when it is null, the out values are left as the caller
        // set them.
        if (m_pDataForPreview != null)
        {
           m_pDataForPreview->GetCurVideoAndType(pnVideoType, strFileName);
        } 
    }

    public unsafe void SetCurTypeTitleAndChapter(int nVideoType, int nCurTitle, int nCurChapter)
    {
        if (m_pPreviewWnd != null && m_pDataForPreview != null)
        {
            // Playback is stopped first so the new type, title and chapter are applied to an idle
            // player.
            if(m_pDataForPreview->IsPlaying()!=0)
            {
                m_pDataForPreview->StopCur();
            }
            m_pDataForPreview->SetCurTypeTitleAndChapter(nVideoType,nCurTitle,nCurChapter);
        }

    }

    public unsafe int IsPlay()
    {
        int nRet =0;
        if (m_pPreviewWnd != null && m_pDataForPreview != null)
        {
            nRet = m_pDataForPreview->IsPlaying();
        }
        return nRet;
    }

    public unsafe void BeginDragVideoCutSlider()
    {        
        if (m_pPreviewWnd != null && m_pDataForPreview != null)
        {
            // Prepares loop playback and is meant to run before the OnDragingVideoCutSlider calls
            // for the same drag.
            m_pDataForPreview->OnPreBeginLoopPlayBack();
        }
    }

    unsafe public void OnDragingVideoCutSlider(int nLeftPos, int nRightPos, [MarshalAs(UnmanagedType.U1)] bool bLeftDrag)
    {
        if (m_pPreviewWnd != null && m_pDataForPreview != null)
        {
            m_pDataForPreview->OnDragingVideoCutSlider(nLeftPos, nRightPos, bLeftDrag); 
        }
    }

    unsafe public  void OnNavigator(CPoint pt)
    {
        if (m_pPreviewWnd != null && m_pDataForPreview != null)
        {
            m_pDataForPreview->OnNavigator(pt);
        }
    }

    /// <summary>
    /// The base dispose sits in finally, so it runs even if releasing native resources throws; the
    /// finalizer path (bDisposing false) skips the native release and only calls the base.
    /// </summary>
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
    {
        if (bDisposing)
        {
            try
            {
                ReleaseNativeResources();
            }
            finally
            {
                base.Dispose(true);
            }
        }
        else
        {
            base.Dispose(false);
        }
    }

    protected double m_dHeight;
    protected double m_dWidth;

    /// <summary>
    /// Raw native pointers owned through this host; every command tests them for null before
    /// dereferencing.
    /// </summary>
    unsafe public CPreviewWnd* m_pPreviewWnd;
    unsafe public CDataForPreview* m_pDataForPreview; 
}
