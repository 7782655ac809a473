using System;
using System.Runtime.InteropServices;

partial class CPreviewHostWnd
{
    protected override HandleRef BuildWindowCore(HandleRef hwndParent)
    {
        throw new NotImplementedException();
    }

    protected void ReleaseNativeResources()
    {
        throw new NotImplementedException();
    }
}
