using System;
using System.Windows;
using System.Windows.Controls;

internal partial class CConvertDVDGrid
{
    public CConvertDVDGrid(string pStrName) : base(pStrName)
    {
        throw new NotImplementedException();
    }

    protected void OnLoaded(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    public void OnSourceBrowse(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnSourceSelectionChanged(object sender, SelectionChangedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnTargetSelectionChanged(object sender, SelectionChangedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnProfileSelectionChanged(object sender, SelectionChangedEventArgs args)
    {
        throw new NotImplementedException();
    }

    public void LoadImageInVD()
    {
        throw new NotImplementedException();
    }

    public void RefreshSourceList()
    {
        throw new NotImplementedException();
    }

    public void UpdateAllInfo(int nFlag)
    {
        throw new NotImplementedException();
    }

    public void UpdateDestCombox()
    {
        throw new NotImplementedException();
    }

    public void UpdateDiscSpaceBar()
    {
        throw new NotImplementedException();
    }

    public void UpdateQualityLevel()
    {
        throw new NotImplementedException();
    }

    /// <summary>Starts the page's job (status bar start); true when it runs.</summary>
    public bool BeginBurn()
    {
        throw new NotImplementedException();
    }
}
