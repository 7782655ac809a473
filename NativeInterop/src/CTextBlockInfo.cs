/*
 * Holds a text block's font size, foreground colour, margin and opacity as public fields. The base
 * Dispose(bool) frees nothing.
 */
using System;
using System.Windows;
using System.Windows.Media;
using WPFHelper;

#region CTextBlockInfo

internal class CTextBlockInfo : IDisposable
{
    #region "local variable"

    public double m_dFondSize;

    public Color m_forground;

    public Thickness m_margin;

    public double m_dOpacity;
    #endregion

    #region Dispose

    //------------------------------------------------------------------ 
    // Function:     Dispose
    // Parameter:    bool bDisposing
    // Return:       void
    // Description:  释放相关的内存
    //------------------------------------------------------------------ 
    protected virtual void Dispose(bool bDisposing)
    {
    }

    public void Dispose()
    {
        // Dispose(bool) is virtual, so any derived override releases its own state here first.
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    #endregion
}
#endregion
