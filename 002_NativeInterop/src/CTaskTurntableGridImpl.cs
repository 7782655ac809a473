using System;
using System.Windows;
using System.Windows.Controls;

internal unsafe partial class CTaskTurntableGrid
{
    public CTaskTurntableGrid(string pStrName) : base(pStrName, Module1.AfxGetResourceHandle())
    {
        throw new NotImplementedException();
    }

    protected void OnLoaded(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    void ExchangeButtonInfo()
    {
        throw new NotImplementedException();
    }

    System.Windows.Media.Animation.DoubleAnimationUsingPath GetDoubleAnimationUsingPath(int nPath, int nIndex, bool bX)
    {
        throw new NotImplementedException();
    }

    System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames GetDoubleAnimationUsingKeyFrames(int nPath, int nIndex, bool bX)
    {
        throw new NotImplementedException();
    }
}
