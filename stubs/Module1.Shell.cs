using System;

internal static unsafe partial class Module1
{
    public static void ClearViewerProcessPid(CMainDataMgr* pMgr)
    {
        throw new NotImplementedException();
    }

    public static void InstActiveation(eInstActivation eType)
    {
        throw new NotImplementedException();
    }

    public static void GotoLink(int nLink)
    {
        throw new NotImplementedException();
    }
}
