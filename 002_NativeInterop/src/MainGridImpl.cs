using System;
using System.Windows;
using System.Windows.Controls;

internal partial class CMainGrid
{
    private void InitWPFControls()
    {
        throw new NotImplementedException();
    }

    protected void OnLoaded(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnHelp(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnPreviewAndInfoFrameContentRender(object sender, EventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnEnglish(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnJapanese(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnGerman(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnFrench(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnSpanish(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnTChinese(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnAboutDlg(object sender, RoutedEventArgs args)
    {
        throw new NotImplementedException();
    }

    protected void OnMouseUpLogoBtn(object sender, System.Windows.Input.MouseButtonEventArgs args)
    {
        throw new NotImplementedException();
    }

    public void SwitchToConvertAVCHD()
    {
        throw new NotImplementedException();
    }

    public void SwitchToConvertFile()
    {
        throw new NotImplementedException();
    }

    public void SwitchToCopyToGo()
    {
        throw new NotImplementedException();
    }
}
