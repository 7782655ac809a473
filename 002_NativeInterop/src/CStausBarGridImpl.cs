using System;
using System.Windows;
using System.Windows.Controls;

partial class CStausBarGrid
{
    public unsafe CStausBarGrid(string pStrName) : base(pStrName, Module1.AfxGetResourceHandle())
    {
        throw new NotImplementedException();
    }

    protected void OnBtnConvert(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnBtnSetting(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnDispatcherTimer(object sender, EventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void ChangePropertyBtnStyle()
    {
        throw new NotImplementedException();
    }

    protected void ChangeConvertBtnStyle()
    {
        throw new NotImplementedException();
    }

    public void EnableSchedule(bool bEnable)
    {
        throw new NotImplementedException();
    }
}
