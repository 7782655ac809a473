using System;
using System.Windows;
using System.Windows.Controls;

internal partial class EraseDiscGrid
{
    protected void OnDispatcherTimer(object sender, EventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void InitTargetDriver()
    {
        throw new NotImplementedException();
    }

    /// <summary>Starts the page's job (status bar start); true when it runs.</summary>
    public bool BeginErase()
    {
        throw new NotImplementedException();
    }

    public void StopErase()
    {
        throw new NotImplementedException();
    }
}
