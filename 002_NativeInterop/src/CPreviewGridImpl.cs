using System;
using System.Windows;
using System.Windows.Controls;

partial class CPreviewGrid
{
    protected void OnNavigatorBtn(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnMuteUnChecked(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    public void UpdateUIState(bool bPlay, bool bShowVideoCut, bool bEnableVideoCut, int nState)
    {
        throw new NotImplementedException();
    }
}
