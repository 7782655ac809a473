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
}
