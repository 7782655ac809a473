using System;

internal static unsafe partial class Module1
{
    public static void kpl(CDataForConvertFile* pData, uint nFlags)
    {
        throw new NotImplementedException();
    }

    public static void kpm(CMessageInfo* pMsg, uint nFlags)
    {
        throw new NotImplementedException();
    }

    public static void krw(CDataForConvertFile* pData, IMessageDefine* pMsg)
    {
        throw new NotImplementedException();
    }

    public static void mip(CMainDataMgr* pMgr)
    {
        throw new NotImplementedException();
    }

    public static int ksl(CDataForConvertFile* pData, int nId)
    {
        throw new NotImplementedException();
    }

    public static void krg(CDataForConvertFile* pData, int nIndex)
    {
        throw new NotImplementedException();
    }

    public static void krd(CDataForConvertFile* pData, IMessageDefine* pMsg)
    {
        throw new NotImplementedException();
    }

    public static void krq(CDataForConvertFile* pData, int nCount, int* pIndices)
    {
        throw new NotImplementedException();
    }
}
