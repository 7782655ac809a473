using System;
using System.Windows;
using System.Windows.Controls;

internal partial class CDeviceListGrid
{
    /// <summary>
    /// Builds the visible device buttons and shows the scroll buttons as OnBack and OnForward
    /// allow. The current sub-task comes from the app object, so a re-created strip (the More
    /// button) checks the device picked before; checking it runs the device's handlers again.
    /// </summary>
    private unsafe void InitDeviceList()
    {
        CDVDCopyApp* pApp = (CDVDCopyApp*)Module1.AfxGetApp();
        switch (pApp->m_eCurrentTaskType)
        {
            case Task_Type.COMPARISON:
                // The disc utility strip holds only entries 0 and 1, One Click Copy and Erase, so
                // neither scroll button shows.
                this.m_eSubTaskType = pApp->m_eSubTaskDVD2SingleLayer;
                this.m_nFistrVisibleBtn = 0;
                this.m_nDeviceCount = 2;
                break;
            case Task_Type.BACKUP:
                this.m_eSubTaskType = pApp->m_eSubTaskDVD2MultipleLayer;
                break;
            case Task_Type.ConvertToXXX:
                this.m_eSubTaskType = pApp->m_eSubTask_ConvertFile;
                break;
            case Task_Type.ConvertAVCHDToXXX:
                this.m_eSubTaskType = pApp->m_eSubTaskAVCHD2SingleLayer;
                break;
            default:
                this.m_eSubTaskType = pApp->m_eSubTask_MakeISO;
                break;
        }
        // Starts the strip early enough that the remembered device is in view.
        for (int i = 2; i < this.m_nFistrVisibleBtn; i++)
        {
            if (CGridMgr.deviceBtnStyleID2Name[i].Id == this.m_eSubTaskType)
            {
                this.m_nFistrVisibleBtn = i;
            }
        }
        int nLast = Math.Min(this.m_nFistrVisibleBtn + 6, this.m_nDeviceCount);
        for (int i = this.m_nFistrVisibleBtn; i < nLast; i++)
        {
            this.CreateDeviceBtn(CGridMgr.deviceBtnStyleID2Name[i], false);
        }
        this.m_backwardBtn.Visibility = nLast < this.m_nDeviceCount ? Visibility.Visible : Visibility.Hidden;
        this.m_foewardBtn.Visibility = this.m_nFistrVisibleBtn > 2 ? Visibility.Visible : Visibility.Hidden;
    }

    /// <summary>
    /// The device's name from the string table: ids 1760..1775 follow the SubTask_Type values
    /// (OneClickCopy 0 .. Unknown 15).
    /// </summary>
    public string GetPortableDeviceString(SubTask_Type eType)
    {
        return base.LoadResString(1760 + (int)eType);
    }
}
