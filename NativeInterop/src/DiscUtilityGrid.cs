/*
 * Hosts the disc utility page, whose frame shows one sub-task grid at a time: the one-click copy
 * grid or the erase grid, each created on first request. When the other grid is on show, a switch
 * fades it out over half a second and lets OnHideComplete put in the grid named by the device
 * list's sub-task type. Otherwise the switch swaps the grid at once. Both switches then reset the
 * status bar. Device change notices go to the copy grid only, and disposing runs ReleaseMembers
 * before the base class.
 */
using System;
using System.Windows;
using System.Windows.Controls;

#region DiscUtilityGrid

internal partial class DiscUtilityGrid : CTaskBaseGrid
{
    #region "local variable"

    private StackPanel m_pSubTaskFrame;

    private OneClickCopyGrid m_pOneClickCopyGrid;

    private EraseDiscGrid m_pEraseDiscGrid;

    /// <summary>
    /// Raw native pointer that GetBurnMgr hands out as is, so every caller works on the same burn
    /// manager.
    /// </summary>
    private unsafe CBurnManager* m_pBurnMgr;
    #endregion

    #region "Prop"

    public StackPanel _SubTaskFrame
    {
        get
        {
            return m_pSubTaskFrame;
        }
    }

    public EraseDiscGrid _EraseDiscGrid
    {
        get
        {
            return m_pEraseDiscGrid;
        }
    }

    public OneClickCopyGrid _OneClickCopyGrid
    {
        get
        {
            return m_pOneClickCopyGrid;
        }
    }
    #endregion

    #region Get Function

    public unsafe CBurnManager* GetBurnMgr()
    {
        return m_pBurnMgr;
    }
    #endregion

    #region Event Function

    public override int DeviceChange(uint nEventType, uint dwData)
    {
        // The copy grid is created lazily in SwitchToOneClickCopy, so it may still be null here;
        // the erase grid is never notified.
        if (m_pOneClickCopyGrid != null)
        {
            m_pOneClickCopyGrid.DeviceChange(nEventType, dwData);
        }
        // Reports 1 whatever the event, and whether or not the copy grid handled it.
        return 1;
    }
    #endregion

    #region PrepareResource

    protected override bool PrepareResource()
    {
        // Merges shared dictionaries from CGridMgr by index; compared with the erase grid, this
        // page adds index 13.
        AddMergedResource(CGridMgr.resources[5]);
        AddMergedResource(CGridMgr.resources[1]);
        AddMergedResource(CGridMgr.resources[0]);
        AddMergedResource(CGridMgr.resources[8]);
        AddMergedResource(CGridMgr.resources[4]);
        AddMergedResource(CGridMgr.resources[3]);
        AddMergedResource(CGridMgr.resources[9]);
        AddMergedResource(CGridMgr.resources[13]);
        AddMergedResource(CGridMgr.resources[14]);
        return true;
    }
    #endregion

    #region PrepareEventHanlder

    protected override bool PrepareEventHanlder()
    {
        ON_LOADED(OnLoaded);
        return true;
    }
    #endregion

    #region "event function"

    protected void OnDeviceListFrameContentRender(object sender, EventArgs args)
    {
        // Refills DeviceReflection through FrameReflectionBrush with m_pDeviceListFrame as the
        // visual, each time the frame content renders.
        FillRectangleWithVisualBrush("DeviceReflection", "FrameReflectionBrush", m_pDeviceListFrame);
    }

    //------------------------------------------------------------------
    // Function:     OnHideComplete
    // Parameter:    CObject *sender,const EventArgs& args
    // Return:       void
    // Description:  DiscUtilityGrid内容fadeout后，如果正在显示的子任务不对，则切换正确的子任务
    //------------------------------------------------------------------ 
    protected void OnHideComplete(object sender, EventArgs args)
    {
        // Runs as the fade-out callback, and SubTaskType picks the grid shown next, not the switch
        // that started the fade. That value must therefore already name the wanted sub-task. Any
        // other type leaves the faded grid in place.
        if (m_pDeviceListGrid.SubTaskType == SubTask_Type.OneClickCopy)
        {
            // Clearing before Add keeps a single child, which both switch methods read as
            // Children[0].
            m_pSubTaskFrame.Children.Clear();
            m_pSubTaskFrame.Children.Add(m_pOneClickCopyGrid);
            Duration duration = new Duration(TimeSpan.FromSeconds(0.5));
            // Fades the new grid from opacity 0 to 1 over half a second, with no callback.
            m_pOneClickCopyGrid.OpacityShow(true, duration, 0.0, 1.0, null);
        }
        else if (m_pDeviceListGrid.SubTaskType == SubTask_Type.Erase)
        {
            m_pSubTaskFrame.Children.Clear();
            m_pSubTaskFrame.Children.Add(m_pEraseDiscGrid);
            Duration duration = new Duration(TimeSpan.FromSeconds(0.5));
            m_pEraseDiscGrid.OpacityShow(true, duration, 0.0, 1.0, null);
        }
    }

    public void SwitchToOneClickCopy()
    {
        Grid grid = null;
        bool bEraseShown = false;
        // Only child 0 is inspected, because each swap in this class clears the frame before
        // adding.
        int count = m_pSubTaskFrame.Children.Count;
        if (count > 0)
        {
            grid = (Grid)m_pSubTaskFrame.Children[0];
            if (grid == m_pEraseDiscGrid)
            {
                bEraseShown = true;
            }
            // The copy grid is already showing, so there is no fade and no status bar reset.
            if (grid == m_pOneClickCopyGrid)
            {
                return;
            }
        }
        if (m_pOneClickCopyGrid == null)
        {
            // Created on first use; later calls reuse the same instance.
            m_pOneClickCopyGrid = new OneClickCopyGrid("OneClickCopyTaskGrid");
        }
        if (bEraseShown)
        {
            Duration duration = new Duration(TimeSpan.FromSeconds(0.5));
            // Fades the erase grid from 1 to 0; OnHideComplete then swaps in whichever grid
            // SubTaskType names.
            m_pEraseDiscGrid.OpacityShow(false, duration, 1.0, 0.0, OnHideComplete);
        }
        else
        {
            // The frame is empty or shows no erase grid, so the swap happens at once without a
            // fade-out.
            m_pSubTaskFrame.Children.Clear();
            m_pSubTaskFrame.Children.Add(m_pOneClickCopyGrid);
            Duration duration = new Duration(TimeSpan.FromSeconds(0.5));
            m_pOneClickCopyGrid.OpacityShow(true, duration, 0.0, 1.0, null);
        }
        // Resets the status bar in both paths, even while a fade-out is still running.
        CGridMgr.mainGrid.StatusBarGrid.SwitchStatusBar(0, null, false);
    }

    public void SwitchToEraseDisc()
    {
        // Mirror of SwitchToOneClickCopy, with the roles of the copy and erase grids swapped.
        Grid grid = null;
        bool bCopyShown = false;
        int count = m_pSubTaskFrame.Children.Count;
        if (count > 0)
        {
            grid = (Grid)m_pSubTaskFrame.Children[0];
            if (grid == m_pOneClickCopyGrid)
            {
                bCopyShown = true;
            }
            if (grid == m_pEraseDiscGrid)
            {
                return;
            }
        }
        if (m_pEraseDiscGrid == null)
        {
            m_pEraseDiscGrid = new EraseDiscGrid("EraseTaskGrid");
        }
        if (bCopyShown)
        {
            Duration duration = new Duration(TimeSpan.FromSeconds(0.5));
            m_pOneClickCopyGrid.OpacityShow(false, duration, 1.0, 0.0, OnHideComplete);
        }
        else
        {
            m_pSubTaskFrame.Children.Clear();
            m_pSubTaskFrame.Children.Add(m_pEraseDiscGrid);
            Duration duration = new Duration(TimeSpan.FromSeconds(0.5));
            m_pEraseDiscGrid.OpacityShow(true, duration, 0.0, 1.0, null);
        }
        CGridMgr.mainGrid.StatusBarGrid.SwitchStatusBar(0, null, false);
    }
    #endregion

    #region Dispose

    //------------------------------------------------------------------ 
    // Function:     Dispose
    // Parameter:    bool bDisposing
    // Return:       void
    // Description:  析构函数,释放相关的内存
    //------------------------------------------------------------------ 
    protected override void Dispose(bool bDisposing)
    {
        if (bDisposing)
        {
            try
            {
                // ReleaseMembers sits in try, so base.Dispose(true) still runs in finally if
                // releasing throws.
                ReleaseMembers();
            }
            finally
            {
                base.Dispose(true);
            }
        }
        else
        {
            // Finalizer path: members are left alone and only the base is disposed.
            base.Dispose(false);
        }
    }
    #endregion
}
#endregion
