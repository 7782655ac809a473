/*
 * Base for task pages: holds the page's device list grid, selected-device grid and frame, offers
 * virtual hooks whose defaults do nothing, with DeviceChange returning 1, and fades the page in or
 * out. When a fade finishes, OnHideTaskComplete asks the main grid for its delayed switch after a
 * fade-out and then calls OnShowComplete with the direction.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using WPFHelper;

internal class CTaskBaseGrid : CGridWrapper
{
    // Fields
    public CDeviceListGrid m_pDeviceListGrid;

    protected CDeviceSelectedGrid m_pDeviceSelectedGrid;

    protected Frame m_pDeviceListFrame;

    /// <summary>
    /// Direction of the last fade, true for fade-in; read by OnHideTaskComplete when the storyboard
    /// completes.
    /// </summary>
    protected bool m_show;

    protected bool m_bInitShowStatusBar;

    public unsafe CTaskBaseGrid(string pStrName) : base(pStrName, Module1.AfxGetResourceHandle())
    {
        bool success = false;
        try
        {
            this.m_pDeviceListGrid = null;
            this.m_pDeviceSelectedGrid = null;
            this.m_pDeviceListFrame = null;
            this.m_show = true;
            this.m_bInitShowStatusBar = false;
            success = true;
        }
        finally
        {
            if (!success)
            {
                base.Dispose(true);
            }
        }
    }

    private void Cleanup()
    {
    }

    public CDeviceListGrid DeviceListGrid
    {
        get
        {
            return this.m_pDeviceListGrid;
        }
    }

    /// <summary>
    /// Returns early when the main grid is gone; otherwise a finished fade-out triggers the main
    /// grid's delayed switch before OnShowComplete runs.
    /// </summary>
    protected void OnHideTaskComplete(object sender, EventArgs args)
    {
        if (CGridMgr.mainGrid == null)
        {
            return;
        }
        if (!this.m_show)
        {
            CGridMgr.mainGrid.DelaySwitchToXXX();
        }
        this.OnShowComplete(this.m_show);
    }

    public virtual void ShowDeviceSelectedGrid()
    {

    }

    public virtual void ShowDeviceListGrid()
    {

    }

    public virtual int DeviceChange(uint nEventType, uint dwData)
    {
        return 1;
    }

    public virtual void ScheduleBeginBurn()
    {

    }

    /// <summary>
    /// Fades the grid's opacity over the given seconds, e.g. 0.5 gives a half-second fade; m_show
    /// is set at start so the completion handler knows which direction finished. A page fading out
    /// takes no more input, since the main grid already holds the next page as current.
    /// </summary>
    public void AnimationShow(bool bShow, double duration)
    {
        Storyboard storyboard = null;
        DoubleAnimation doubleAnimation = null;
        if (base.m_pGrid == null)
        {
            return;
        }
        storyboard = new Storyboard();
        doubleAnimation = new DoubleAnimation();
        if (bShow)
        {
            doubleAnimation.From = 0;
            doubleAnimation.To = 1;
            this.m_show = true;
        }
        else
        {
            doubleAnimation.From = 1;
            doubleAnimation.To = 0;
            this.m_show = false;
        }
        this.IsEnabled = bShow;

        base.ON_STORYBOARD_COMPLETE(storyboard, new EventHandler(this.OnHideTaskComplete));

        doubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(duration));
        // The target is found by the grid's Name in the scope of the element passed to Begin, so
        // the grid needs a Name for the fade to resolve.
        Storyboard.SetTargetName(doubleAnimation, base.m_pGrid.Name);
        Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath(UIElement.OpacityProperty));
        storyboard.Children.Add(doubleAnimation);
        storyboard.Begin(base.m_pGrid);
    }

    public virtual void OnShowComplete(bool show)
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
