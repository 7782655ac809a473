/*
 * A WPF preview panel that maps its buttons, mute toggle, volume slider and playback slider onto a
 * CPreviewHostWnd placed as the child of the screen border. OnInitPreviewWnd creates that host,
 * and after that every playback command casts the border's Child back to CPreviewHostWnd and
 * forwards to it. The playback slider's drag callbacks set m_bDraging, and SetPlaybackPos checks
 * that flag, so outside position updates pause while the user drags. The video-cut calls from
 * TwoThumbSlider reach the host through this grid as well.
 */
using System;
using CustomControls;
using WPFHelper;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


partial class CPreviewGrid : CGridWrapper
{
    public Button m_pPlayBtn;
    public Button m_pPauseBtn;
    public Button m_pStopBtn;
    public Button m_pFullScreenBtn;
    public Button m_pNavigatorBtn;
    public Button m_pInformationBtn;
    public ToggleButton m_pMuteToggleBtn;
    public Slider m_pSoundSlider;
    public CustomControls.SliderBar m_pPlayBackSlider;
    public TextBlock m_pTimeBG;
    public Border m_pScreenBorder;

    /// <summary>
    /// Set by OnThumbDragStarted and cleared by OnThumbDragCompleted. While it is true,
    /// SetPlaybackPos ignores incoming positions so they cannot move the thumb under the user's
    /// cursor.
    /// </summary>
    public bool m_bDraging;

    public TwoThumbSlider m_twoThumbSlider;

    /// <summary>
    /// Set to 1 in the constructor; nothing else in this class reads it.
    /// </summary>
    int m_bIsSupportMarkInOut;

    public unsafe CPreviewGrid(string pStrName)
           : base(pStrName, Module1.AfxGetResourceHandle())
    {
        // If anything before bSucceeded = true throws, the finally block disposes the base so a
        // half-built grid does not keep its resources.
        bool bSucceeded = false;
        try
        {
            m_bIsSupportMarkInOut = 1;

            bSucceeded = true;
        }
        finally
        {
            if (!bSucceeded)
            {
                base.Dispose(true);
            }
        }
    }


    void OnFinalRelease()
    {
        // Finds the border by its XAML name "ScreenBorder" rather than through m_pScreenBorder,
        // and asks the hosted window to delete its preview window before the grid is released.
        Border pScreenBorder = (Border)m_pGrid.FindName("ScreenBorder");
        if (pScreenBorder != null)
        {
            ((CPreviewHostWnd)pScreenBorder.Child).DeletePreviewWnd();
        }
    }

    /// <summary>
    /// Wires the six named buttons and the mute toggle. The toggle is set to unchecked before its
    /// handlers are attached, so this reset does not call into the host.
    /// </summary>
    protected override bool PrepareEventHanlder()
    {
        ON_BTN_CLICK("PlayBtn", OnPlayBtn);
        ON_BTN_CLICK("PauseBtn", OnPauseBtn);
        ON_BTN_CLICK("StopBtn", OnStopBtn);
        ON_BTN_CLICK("InformationBtn", OnInformationBtn);
        ON_BTN_CLICK("FullscreenBtn", OnFullscreenBtn);
        ON_BTN_CLICK("NavigatorBtn", OnNavigatorBtn);

        if (m_pMuteToggleBtn != null)
        {
            m_pMuteToggleBtn.IsChecked = false;
            m_pMuteToggleBtn.Checked += OnMuteChecked;
            m_pMuteToggleBtn.Unchecked += OnMuteUnChecked;
        }

        ON_LOADED(OnLoaded);

        return true;
    }

    /// <summary>
    /// Passes OnOpacityShowComplete as the last argument only when hiding. When showing, it passes
    /// null, so only a hide leads on to DelayShowInformationGrid.
    /// </summary>
    public void OpacityShow(bool show,
                                  Duration duration,
                                  double from,
                                  double to)
    {
        if (show)
        {
            OpacityShow(show, duration, from, to, null);
            return;
        }
        OpacityShow(show, duration, from, to, OnOpacityShowComplete);
    }



    protected void OnLoaded(object sender, RoutedEventArgs args)
    {
    }

    /// <summary>
    /// Like the other forwarding handlers, this needs OnInitPreviewWnd to have already placed a
    /// CPreviewHostWnd in the border, because the Child is cast without a check.
    /// </summary>
    protected void OnPlayBtn(object sender, RoutedEventArgs args)
    {
        if (m_pGrid != null && m_pScreenBorder != null)
        {
            ((CPreviewHostWnd)m_pScreenBorder.Child).OnPlay();
        }
    }

    protected void OnPauseBtn(object sender, RoutedEventArgs args)
    {
        if (m_pGrid != null && m_pScreenBorder != null)
        {
            ((CPreviewHostWnd)m_pScreenBorder.Child).OnPause();
        }
    }

    protected void OnStopBtn(object sender, RoutedEventArgs args)
    {
        if (m_pGrid != null && m_pScreenBorder != null)
        {
            ((CPreviewHostWnd)m_pScreenBorder.Child).OnStop();
        }
    }


    protected void OnInformationBtn(object sender, RoutedEventArgs args)
    {
        CGridMgr.mainGrid.ShowInformationGrid(true);
        CGridMgr.mainGrid.InfoGrid.UpdateSourceInfo();
    }


    protected void OnFullscreenBtn(object sender, RoutedEventArgs args)
    {
        if (m_pGrid != null && m_pScreenBorder != null)
        {
            ((CPreviewHostWnd)m_pScreenBorder.Child).OnFullScreen();
        }
    }

    protected void OnMuteChecked(object sender, RoutedEventArgs args)
    {
        if (m_pGrid != null && m_pMuteToggleBtn != null && m_pScreenBorder != null)
        {
            // Asks the host before muting, so checking the toggle when audio is already muted
            // sends no second MuteAudio call.
            bool bMute = ((CPreviewHostWnd)m_pScreenBorder.Child).IsAudioMute();

            if (!bMute)
            {

                ((CPreviewHostWnd)m_pScreenBorder.Child).MuteAudio(1);
                
            }

        }
    }

    /// <summary>
    /// Fixes the volume range at 0–100 and attaches the change handler.
    /// </summary>
    protected void OnInitVolumeSlider()
    {
        if (m_pGrid != null && m_pSoundSlider != null)
        {
            m_pSoundSlider.Minimum = 0;
            m_pSoundSlider.Maximum = 100;

            m_pSoundSlider.ValueChanged += OnAudioVolumeValueChanged;
        }
    }

    protected void OnAudioVolumeValueChanged(object sender, RoutedPropertyChangedEventArgs<double> args)
    {
        if (m_pGrid != null && m_pSoundSlider != null && m_pScreenBorder != null)
        {
            // The cast drops the fraction, so a slider value of 42.7 reaches SetAudioVolume as 42.
            int nVolumePos = (int)m_pSoundSlider.Value;
            ((CPreviewHostWnd)m_pScreenBorder.Child).SetAudioVolume(nVolumePos);
            return;
        }
    }

    protected void OnInitPlaybackSlider()
    {
        if (m_pGrid != null && m_pPlayBackSlider != null)
        {
            m_pPlayBackSlider.Minimum = 0;
            m_pPlayBackSlider.Maximum = 100;

            m_pPlayBackSlider.ValueChanged += OnPlaybackValueChanged;
            // These are SliderBar delegate fields, not events, so each assignment replaces any
            // handler set before.
            m_pPlayBackSlider.thumbDragStarted = new ThumbDragStarted(OnThumbDragStarted);
            m_pPlayBackSlider.thumbDragDelta = new ThumbDragDelta(OnThumbDragDelta);
            m_pPlayBackSlider.thumbDragCompleted = new ThumbDragCompleted(OnThumbDragCompleted);
        }
    }

    protected void OnPlaybackValueChanged(object sender, RoutedPropertyChangedEventArgs<double> args)
    {
    }

    protected void OnInitPreviewWnd()
    {
        HwndHost pPreviewWnd = null;
        if (m_pGrid != null && m_pScreenBorder != null)
        {
            // Sizes the native host from the border's Height and Width at call time. If the border
            // has no explicit size, those values are NaN.
            pPreviewWnd = new CPreviewHostWnd(m_pScreenBorder.Height, m_pScreenBorder.Width);
            m_pScreenBorder.Child = pPreviewWnd;
        }
    }


    protected void OnOpacityShowComplete(object sender, EventArgs args)
    {
        CGridMgr.mainGrid.DelayShowInformationGrid();
    }

    /// <summary>
    /// Returns true in every case. The return value goes back to SliderBar.
    /// </summary>
    protected bool OnThumbDragStarted(object sender, DragStartedEventArgs e)
    {
        m_bDraging = true;
        return true;
    }

    protected bool OnThumbDragDelta(object sender, DragDeltaEventArgs e)
    {
        int nCurPlayback;

        if (m_pGrid != null && m_pPlayBackSlider != null && m_pScreenBorder != null)
        {
            // Sends the truncated slider value to the host on each drag step, so the preview
            // tracks the thumb during the drag (37.9 becomes 37).
            nCurPlayback = (int)m_pPlayBackSlider.Value;
            ((CPreviewHostWnd)m_pScreenBorder.Child).SyncPlayBackSlider(nCurPlayback);
            return true;
        }
        return true;
    }

    protected bool OnThumbDragCompleted(object sender, DragCompletedEventArgs e)
    {
        m_bDraging = false;
        return true;
    }


    public void SetPlayBtnEnableOrNot(bool bEnable)
    {
        if (m_pPlayBtn != null)
        {
            m_pPlayBtn.IsEnabled = bEnable;
        }
    }
    public void SetVolumePos(int nPos)
    {
        if (m_pGrid != null && m_pSoundSlider != null)
        {
            m_pSoundSlider.Value = nPos;
        }
    }
    /// <summary>
    /// Changing the checked state raises OnMuteChecked or OnMuteUnChecked, so muting and unmuting
    /// both reach the host.
    /// </summary>
    public void MuteAudio(bool bMute)
    {

        if (m_pMuteToggleBtn != null)
        {
            m_pMuteToggleBtn.IsChecked = bMute;
        }

    }

    public void SetPlaybackPos(int nPos, bool bEnable)
    {
        // Skips both the position and the IsEnabled update while a drag is in progress. The enable
        // state therefore also waits until the next call after the drag ends.
        if (m_pGrid != null && m_pPlayBackSlider != null && !m_bDraging)
        {
            m_pPlayBackSlider.Value = nPos;
            m_pPlayBackSlider.IsEnabled = bEnable;
        }
    }

    public void OnPlayFile()
    {
        if (m_pGrid != null && m_pScreenBorder != null)
        {
            ((CPreviewHostWnd)m_pScreenBorder.Child).OnPlay();
        }
    }
    public void OnStopPlayFile()
    {
        if (m_pGrid != null && m_pScreenBorder != null)
        {
            ((CPreviewHostWnd)m_pScreenBorder.Child).OnStop();
        }
    }
    public int IsPlay()
    {
        // Returns 0 when the grid or border is missing; otherwise it returns whatever the host's
        // IsPlay reports.
        int nRes = 0;

        if (m_pGrid != null && m_pScreenBorder != null)
        {
            nRes = ((CPreviewHostWnd)m_pScreenBorder.Child).IsPlay();
        }
        return nRes;
    }



    /// <summary>
    /// Called by TwoThumbSlider when either cut thumb finishes a drag.
    /// </summary>
    public void BeginDragVideoCutSlider()
    {
        if (m_pGrid != null && m_pScreenBorder != null)
        {
            ((CPreviewHostWnd)m_pScreenBorder.Child).BeginDragVideoCutSlider();
        }
    }
    /// <summary>
    /// Called by TwoThumbSlider on each accepted cut-thumb move. bLeftDrag tells the host which
    /// thumb moved.
    /// </summary>
    public void OnDragingVideoCutSlider(int nLeftPos, int nRightPos, bool bLeftDrag)
    {
        if (m_pGrid != null && m_pScreenBorder != null)
        {
            ((CPreviewHostWnd)m_pScreenBorder.Child).OnDragingVideoCutSlider(nLeftPos, nRightPos, bLeftDrag);
        }
    }


    protected override void Dispose(bool bDisposing)
    {
        if (bDisposing)
        {
            try
            {
                OnFinalRelease();
            }
            finally
            {
                // Runs in finally, so the base is disposed even if OnFinalRelease throws.
                base.Dispose(true);
            }
        }
        else
        {
            base.Dispose(false);
        }
    }
}
