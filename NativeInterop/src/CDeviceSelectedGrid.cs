using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using WPFHelper;

internal class CDeviceSelectedGrid : CGridWrapper
{
    /// <summary>
    /// Uses the application's resource handle so the grid's strings and layout load from the same
    /// module as the other panels.
    /// </summary>
    public unsafe CDeviceSelectedGrid(string pStrName) : base(pStrName, Module1.AfxGetResourceHandle())
    {
        // Names the device picked on the current task page's strip, which ShowDeviceSelectedGrid
        // keeps until the More button re-creates it.
        CDeviceListGrid pDeviceListGrid = CGridMgr.mainGrid.CurrentTaskGrid.DeviceListGrid;
        base.ON_BLOCK_TEXT("SelectedDevice", base.LoadResString(1776) + pDeviceListGrid.GetPortableDeviceString(pDeviceListGrid.SubTaskType));
        base.ON_BLOCK_TEXT("MoreText", base.LoadResString(1777));
    }
    private void Cleanup() { }

    /// <summary>
    /// Merges only the shared resource dictionaries at positions 5 and 1 of the manager's list, in
    /// that order, so later entries override earlier keys.
    /// </summary>
    protected override bool PrepareResource()
    {
        base.AddMergedResource(CGridMgr.resources[5]);
        base.AddMergedResource(CGridMgr.resources[1]);
        return true;
    }

    /// <summary>
    /// Wires the named "MoreBtn" element to its handler; returning true reports that setup
    /// succeeded.
    /// </summary>
    protected override bool PrepareEventHanlder()
    {
        base.ON_BTN_CLICK("MoreBtn", new RoutedEventHandler(this.OnMoreDevice));
        return true;
    }

    /// <summary>
    /// Back to the device list of the current task page; the re-created strip checks the device
    /// the app object holds for that page.
    /// </summary>
    protected void OnMoreDevice(object sender, RoutedEventArgs args)
    {
        CGridMgr.mainGrid.CurrentTaskGrid.ShowDeviceListGrid();
    }

    public void DoAnimation()
    {

    }

    protected override void Dispose(bool bDisposing)
    {
        if (bDisposing)
        {
            try
            {
                this.Cleanup();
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
}
