using System;

internal static unsafe partial class Module1
{
    public static void jrt(CMessageDVDInfo* pMsg, uint nFlags)
    {
        throw new NotImplementedException();
    }

    public static void mgh(CMainDataMgr* pMgr, uint nScope)
    {
        throw new NotImplementedException();
    }

    public static int mfz(CMainDataMgr* pMgr, IMessageDefine* pMsg)
    {
        throw new NotImplementedException();
    }

    public static int mfx(CMainDataMgr* pMgr, int nFlag)
    {
        throw new NotImplementedException();
    }

    public static uint mgo(CMainDataMgr* pMgr)
    {
        throw new NotImplementedException();
    }

    public static void mhs(CMainDataMgr* pMgr)
    {
        throw new NotImplementedException();
    }

    public static void mgd(CMainDataMgr* pMgr, IMessageDefine* pMsg)
    {
        throw new NotImplementedException();
    }

    public static int mfp(CMainDataMgr* pMgr)
    {
        throw new NotImplementedException();
    }

    public static int mgu(CMainDataMgr* pMgr)
    {
        throw new NotImplementedException();
    }

    public static void mgn(CMainDataMgr* pMgr, bool bChecked)
    {
        throw new NotImplementedException();
    }

    public static void mgm(CMainDataMgr* pMgr)
    {
        throw new NotImplementedException();
    }

    public static int mgq(CMainDataMgr* pMgr, uint nTitle)
    {
        throw new NotImplementedException();
    }

    public static CustomControls.CheckState mgj(CMainDataMgr* pMgr, int nTitle)
    {
        throw new NotImplementedException();
    }

    public static void mhe(CMainDataMgr* pMgr)
    {
        throw new NotImplementedException();
    }

    public static void ngk(CBackupMgr* pBackupMgr)
    {
        throw new NotImplementedException();
    }

    public static void ngl(CBackupMgr* pBackupMgr)
    {
        throw new NotImplementedException();
    }

    public static int mhd(CMainDataMgr* pMgr)
    {
        throw new NotImplementedException();
    }

    public static int mhf(CMainDataMgr* pMgr)
    {
        throw new NotImplementedException();
    }

    public static int mhg(CMainDataMgr* pMgr, int nIndex)
    {
        throw new NotImplementedException();
    }

    public static int jqr(CBackupMgr* pBackupMgr)
    {
        throw new NotImplementedException();
    }

    public static CDVDMgr* jqq(CBackupMgr* pBackupMgr)
    {
        throw new NotImplementedException();
    }

    public static void mht(CMainDataMgr* pMgr, uint nEventType, uint dwData)
    {
        throw new NotImplementedException();
    }
}
