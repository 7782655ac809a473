using System;

internal static unsafe partial class Module1
{
    public static CDrvManager* jia(CBurnManager* pBurnMgr)
    {
        throw new NotImplementedException();
    }

    public static int jmz(CDrvManager* pDrvMgr)
    {
        throw new NotImplementedException();
    }

    public static int jmx(CDrvManager* pDrvMgr)
    {
        throw new NotImplementedException();
    }

    public static int jno(CDrvManager* pDrvMgr, int bFullErase)
    {
        throw new NotImplementedException();
    }

    public static COleDateTime* jpg(COleDateTime* p)
    {
        throw new NotImplementedException();
    }

    public static COleDateTimeSpan* jpc(COleDateTimeSpan* p)
    {
        throw new NotImplementedException();
    }
}
