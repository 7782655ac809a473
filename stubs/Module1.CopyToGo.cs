using System;

internal static unsafe partial class Module1
{
    public static void npk(CCopyToGoList* pList, int nItem, int bChecked)
    {
        throw new NotImplementedException();
    }

    public static void nqa(CCopyToGoList* pList)
    {
        throw new NotImplementedException();
    }

    public static string GetDiscLabel(uint nUnitMask)
    {
        throw new NotImplementedException();
    }
}
