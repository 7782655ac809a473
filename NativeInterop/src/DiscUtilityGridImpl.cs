using System;
using System.Windows;
using System.Windows.Controls;

internal partial class DiscUtilityGrid
{
    /// <summary>
    /// Creates the burn manager both sub-pages use. The sub-pages come later (SwitchTo…), once the
    /// main grid holds this page.
    /// </summary>
    public unsafe DiscUtilityGrid(string pStrName) : base(pStrName)
    {
        m_pBurnMgr = Module1.CBurnManager_ctor((CBurnManager*)Module1.@new((uint)sizeof(CBurnManager)));
    }

    /// <summary>The first time the page is shown: the device strip and the One Click Copy page.</summary>
    protected void OnLoaded(object sender, RoutedEventArgs args)
    {
        if (m_pSubTaskFrame != null)
        {
            return;
        }
        m_pSubTaskFrame = (StackPanel)m_pGrid.FindName("SubTaskFrame");
        m_pDeviceListFrame = (Frame)m_pGrid.FindName("DeviceListFrame");
        ON_FRAME_CONTENTRENDER(m_pDeviceListFrame, OnDeviceListFrameContentRender);
        ShowDeviceListGrid();
        SwitchToOneClickCopy();
    }

    public override void ShowDeviceListGrid()
    {
        if (m_pDeviceListGrid == null)
        {
            m_pDeviceListGrid = new CDeviceListGrid("DeviceListGrid");
        }
        SetFrameContent(m_pDeviceListFrame, m_pDeviceListGrid);
    }

    private unsafe void ReleaseMembers()
    {
        m_pOneClickCopyGrid?.Dispose();
        m_pEraseDiscGrid?.Dispose();
        if (m_pBurnMgr != null)
        {
            Module1.CBurnManager_dtor(m_pBurnMgr);
            Module1.delete(m_pBurnMgr);
            m_pBurnMgr = null;
        }
    }
}
