using System;
using System.Windows;
using System.Windows.Controls;

internal partial class CCopyToGoGrid
{
    public CCopyToGoGrid(string pStrName) : base(pStrName)
    {
        throw new NotImplementedException();
    }

    protected void OnLoaded(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnBtnDeleteItem(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnDispatcherTimer(object sender, EventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnListViewItemSelectionChanged(object sender, SelectionChangedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnLbDblClick(object sender, System.Windows.Input.MouseButtonEventArgs args)
    {
        throw new NotImplementedException();
    }

    public void FilterType(int nType)
    {
        throw new NotImplementedException();
    }

    public void nyj()
    {
        throw new NotImplementedException();
    }

    public void AddDevice(string strLabel)
    {
        throw new NotImplementedException();
    }

    public void DeleteDevice(string strLabel)
    {
        throw new NotImplementedException();
    }

    public void UpdateDiscSpaceBar()
    {
        throw new NotImplementedException();
    }

    /// <summary>Starts the page's job (status bar start); true when it runs.</summary>
    public bool BeginCopy()
    {
        throw new NotImplementedException();
    }

    public void StopCopy()
    {
        throw new NotImplementedException();
    }
}
