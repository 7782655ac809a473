using System;
using System.Windows;
using System.Windows.Controls;

internal partial class CConvertFileGrid
{
    public CConvertFileGrid(string pStrName) : base(pStrName)
    {
        throw new NotImplementedException();
    }

    protected void OnLoaded(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnAddFile(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnInternetCopy(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnOpenDestFolder(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnListBoxSelectionChanged(object sender, SelectionChangedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnDestionSelectionChanged(object sender, SelectionChangedEventArgs args)
    {
        throw new NotImplementedException();
    }

    public void UpdateDestCombox()
    {
        throw new NotImplementedException();
    }

    public void UpdateRequireSpace()
    {
        throw new NotImplementedException();
    }

    /// <summary>Starts the page's job (status bar start); true when it runs.</summary>
    public bool BeginBurn()
    {
        throw new NotImplementedException();
    }
}
