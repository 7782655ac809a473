using System;
using System.Windows;
using System.Windows.Controls;

internal partial class DiscUtilityGrid
{
    public DiscUtilityGrid(string pStrName) : base(pStrName)
    {
        throw new NotImplementedException();
    }

    protected void OnLoaded(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    private void ReleaseMembers()
    {
        throw new NotImplementedException();
    }
}
