using System;
using System.Windows;
using System.Windows.Controls;

internal partial class OneClickCopyGrid
{
    public unsafe OneClickCopyGrid(string pStrName) : base(pStrName, Module1.AfxGetResourceHandle())
    {
        throw new NotImplementedException();
    }

    protected void OnBtnBrowserSourceImage(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnBtnBrowserHD(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnComboBoxSelectionChanged(object sender, SelectionChangedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnDispatcherTimer(object sender, EventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void UpdateWriteSpeed()
    {
        throw new NotImplementedException();
    }

    protected void InitSourceDriver()
    {
        throw new NotImplementedException();
    }

    protected void InitTargetDriver()
    {
        throw new NotImplementedException();
    }

    protected void InitCbxWriteMethod()
    {
        throw new NotImplementedException();
    }

    protected int CheckDiscSource()
    {
        throw new NotImplementedException();
    }

    protected int CheckDiscTarget()
    {
        throw new NotImplementedException();
    }

    protected int _DiscToDisc()
    {
        throw new NotImplementedException();
    }

    protected void MB_ERR(uint nTextID, uint nCaptionID)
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
