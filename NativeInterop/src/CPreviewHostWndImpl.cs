using System;
using System.Runtime.InteropServices;

partial class CPreviewHostWnd
{
    private const int WS_CHILD = 0x40000000;
    private const int WS_VISIBLE = 0x10000000;

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern IntPtr CreateWindowExW(int dwExStyle, string lpClassName, string lpWindowName, int dwStyle,
                                                 int x, int y, int nWidth, int nHeight, IntPtr hWndParent,
                                                 IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);

    /// <summary>
    /// The preview window: a plain child window of the border's size, and the preview's data that
    /// plays into it. The pane can be shown again after its window was destroyed (the information
    /// pane took the frame), so blocks of an earlier window are freed first.
    /// </summary>
    protected override unsafe HandleRef BuildWindowCore(HandleRef hwndParent)
    {
        ReleaseNativeResources();
        IntPtr hWnd = CreateWindowExW(0, "STATIC", "", WS_CHILD | WS_VISIBLE, 0, 0, (int)m_dWidth, (int)m_dHeight,
                                      hwndParent.Handle, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
        m_pPreviewWnd = CPreviewWnd.Create(hWnd);
        m_pDataForPreview = CDataForPreview.Create(m_pPreviewWnd);
        return new HandleRef(this, hWnd);
    }

    protected unsafe void ReleaseNativeResources()
    {
        Module1.delete(m_pDataForPreview);
        Module1.delete(m_pPreviewWnd);
        m_pDataForPreview = null;
        m_pPreviewWnd = null;
    }
}
