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
        bool result = true;
        return result;
    }

    /// <summary>
    /// Wires the named "MoreBtn" element to its handler; returning true reports that setup
    /// succeeded.
    /// </summary>
    protected override bool PrepareEventHanlder()
    {
        base.ON_BTN_CLICK("MoreBtn", new RoutedEventHandler(this.OnMoreDevice));
        bool result = true;
        return result;
    }

    protected void OnMoreDevice(object sender, RoutedEventArgs args)
    {

    }

    public void DoAnimation()
    {

    }

    protected override void Dispose(bool b)
    {
        if (b)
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
