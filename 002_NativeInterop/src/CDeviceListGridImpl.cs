using System;
using System.Windows;
using System.Windows.Controls;

internal partial class CDeviceListGrid
{
    private void InitDeviceList()
    {
        throw new NotImplementedException();
    }

    public string GetPortableDeviceString(SubTask_Type eType)
    {
        throw new NotImplementedException();
    }
}
