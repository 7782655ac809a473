using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

partial class CPreviewGrid
{
    /// <summary>
    /// Finds the controls into the public fields, sets up the volume and playback sliders and the
    /// preview window, and pairs the two video-cut sliders; all before PrepareEventHanlder reads
    /// them.
    /// </summary>
    protected override bool PrepareResource()
    {
        AddMergedResource(CGridMgr.resources[(int)RESOURCE_OFFSET.RESOURCE_BTNSTYLE]);

        m_pPlayBtn = (Button)m_pGrid.FindName("PlayBtn");
        m_pPauseBtn = (Button)m_pGrid.FindName("PauseBtn");
        m_pStopBtn = (Button)m_pGrid.FindName("StopBtn");
        m_pFullScreenBtn = (Button)m_pGrid.FindName("FullscreenBtn");
        m_pNavigatorBtn = (Button)m_pGrid.FindName("NavigatorBtn");
        m_pInformationBtn = (Button)m_pGrid.FindName("InformationBtn");
        m_pMuteToggleBtn = (ToggleButton)m_pGrid.FindName("MuteToggleBtn");
        m_pSoundSlider = (Slider)m_pGrid.FindName("SoundSlider");
        m_pPlayBackSlider = (CustomControls.SliderBar)m_pGrid.FindName("PlayBackSlider");
        m_pTimeBG = (TextBlock)m_pGrid.FindName("TimeBG");
        m_pScreenBorder = (Border)m_pGrid.FindName("ScreenBorder");

        OnInitVolumeSlider();
        OnInitPlaybackSlider();
        OnInitPreviewWnd();
        m_twoThumbSlider = new TwoThumbSlider((CustomControls.SliderBar)m_pGrid.FindName("VideoCutLeftSlider"),
                                              (CustomControls.SliderBar)m_pGrid.FindName("VideoCutRightSlider"));
        return true;
    }

    /// <summary>
    /// On the copy to go page: a menu of the page's videos; picking one plays it. On the other
    /// pages the preview shows the disc's navigator (menu).
    /// </summary>
    protected unsafe void OnNavigatorBtn(object sender, RoutedEventArgs args)
    {
        if (CGridMgr.mainGrid.TaskTurntableGrid.CurrentTaskType() != Task_Type.Task_CopyToGo)
        {
            Point pt = m_pNavigatorBtn.PointToScreen(new Point(0, m_pNavigatorBtn.ActualHeight));
            CPoint cpt;
            cpt.x = (int)pt.X;
            cpt.y = (int)pt.Y;
            ((CPreviewHostWnd)m_pScreenBorder.Child).OnNavigator(cpt);
            return;
        }

        CMenu* pMenu = (CMenu*)Module1.@new((uint)sizeof(CMenu));
        CGridMgr.mainGrid.CopyToGoGrid.GetNavigatorMenu(pMenu);
        ContextMenu pContextMenu = new ContextMenu();
        foreach (KeyValuePair<uint, string> item in Module1.GetMenuItems(pMenu))
        {
            MenuItem pItem = new MenuItem();
            pItem.Header = item.Value;
            pItem.Tag = (int)item.Key;
            pItem.Click += OnNavigatorMenuItem;
            pContextMenu.Items.Add(pItem);
        }
        Module1.delete(pMenu);
        pContextMenu.PlacementTarget = m_pNavigatorBtn;
        pContextMenu.IsOpen = true;
    }

    /// <summary>Menu item n is video n-1 of the copy to go list: it is selected and played.</summary>
    protected unsafe void OnNavigatorMenuItem(object sender, RoutedEventArgs args)
    {
        int nIndex = (int)((MenuItem)sender).Tag - 1;
        NativeInterop.CStringA* strPath = Module1.NewString();
        CGridMgr.mainGrid.CopyToGoGrid.GetVideoPath(nIndex, strPath);
        // 1: a video file plays and seeks as a stream.
        Module1.SetCurrentVideo(Module1.GetString(strPath), 1);
        Module1.CStringA_delDtor(strPath, 1);
        CGridMgr.mainGrid.CopyToGoGrid.SetHightLights(nIndex);
        OnPlayFile();
    }

    /// <summary>The host is asked first, so sound it already plays is not turned on again.</summary>
    protected void OnMuteUnChecked(object sender, RoutedEventArgs args)
    {
        if (m_pGrid != null && m_pMuteToggleBtn != null && m_pScreenBorder != null)
        {
            if (((CPreviewHostWnd)m_pScreenBorder.Child).IsAudioMute())
            {
                ((CPreviewHostWnd)m_pScreenBorder.Child).MuteAudio(0);
            }
        }
    }

    /// <summary>
    /// Puts the preview in the state a task page needs: bPlay plays the current video, false
    /// stops it; the video-cut sliders are shown (and enabled) as asked; nState enables the
    /// controls by bits: 1 playback (play, pause, stop, playback slider), 2 sound and full
    /// screen, 4 navigator; the information button goes with any of them (0: all disabled).
    /// </summary>
    public void UpdateUIState(bool bPlay, bool bShowVideoCut, bool bEnableVideoCut, int nState)
    {
        if (bPlay)
        {
            OnPlayFile();
        }
        else
        {
            OnStopPlayFile();
        }
        m_twoThumbSlider.ShowSliders(bShowVideoCut, bEnableVideoCut);
        bool bPlayback = (nState & 1) != 0;
        bool bSound = (nState & 2) != 0;
        m_pPlayBtn.IsEnabled = bPlayback;
        m_pPauseBtn.IsEnabled = bPlayback;
        m_pStopBtn.IsEnabled = bPlayback;
        m_pPlayBackSlider.IsEnabled = bPlayback;
        m_pMuteToggleBtn.IsEnabled = bSound;
        m_pSoundSlider.IsEnabled = bSound;
        m_pFullScreenBtn.IsEnabled = bSound;
        m_pNavigatorBtn.IsEnabled = (nState & 4) != 0;
        m_pInformationBtn.IsEnabled = nState != 0;
    }
}
