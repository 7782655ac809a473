// Stand-in for the native video preview (renderer and its data). Issue 3 fills it.
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal unsafe struct CPreviewWnd
{
    public static void DestroyWindow(int nHwnd) { throw new NotImplementedException(); }
    public int ShowWindow(int nCmdShow) { throw new NotImplementedException(); }
    public void MuteAudio(int bMute) { throw new NotImplementedException(); }
    public void SetAudioVolume(int nVolume) { throw new NotImplementedException(); }
    public int IsAudioMute() { throw new NotImplementedException(); }
    public int GetSourceType() { throw new NotImplementedException(); }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal unsafe struct CDataForPreview
{
    public int IsPlaying() { throw new NotImplementedException(); }
    public void PlayCur() { throw new NotImplementedException(); }
    public void PauseCur() { throw new NotImplementedException(); }
    public void StopCur() { throw new NotImplementedException(); }
    public void OnFullScreen() { throw new NotImplementedException(); }
    public void SetCurVC1Pos(int nPos) { throw new NotImplementedException(); }
    public void SetCurPosition(int nPos) { throw new NotImplementedException(); }
    public void GetCurVideoAndType(int* pnVideoType, NativeInterop.PointerPairOps* strFileName) { throw new NotImplementedException(); }
    public void SetCurTypeTitleAndChapter(int nVideoType, int nCurTitle, int nCurChapter) { throw new NotImplementedException(); }
    public void OnPreBeginLoopPlayBack() { throw new NotImplementedException(); }
    public void OnDragingVideoCutSlider(int nLeftPos, int nRightPos, bool bLeftDrag) { throw new NotImplementedException(); }
    public void OnNavigator(CPoint pt) { throw new NotImplementedException(); }
}
