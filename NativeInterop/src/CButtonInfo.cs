/*
 * Holds a button's width, height, opacity, alignments and margin as plain public fields for a
 * caller to fill and read. The dispose pair releases nothing of its own.
 */
using System;
using System.Windows;
using WPFHelper;

#region CButtonInfo

internal class CButtonInfo : IDisposable
{
    #region "local variable"

    public double m_width;

    public double m_height;

    public double m_opacity;

    public HorizontalAlignment m_ha;

    public VerticalAlignment m_va;

    public Thickness m_margin;
    #endregion

    #region Dispose

    //------------------------------------------------------------------ 
    // Function:     Dispose
    // Parameter:    bool bDisposing
    // Return:       void
    // Description:  析构函数
    //------------------------------------------------------------------ 
    protected virtual void Dispose(bool bDisposing)
    {
    }

    public void Dispose()
    {
        // Dispose(bool) is virtual, so any derived override runs here before finalization is
        // suppressed.
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    #endregion
}
#endregion
