using System;
using System.Runtime.InteropServices;

/// <summary>
/// One slot of the wheel: the task whose button stands there, and how many slots that button
/// moves on the next rotation.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CTaskTurntablePoint
{
    public Task_Type m_TaskType;
    public int m_nHeadTaskToTail;
}

/// <summary>
/// The five slots of the wheel, index 0 at the top. SetPointToTop sets the hop counts that bring a
/// task to the top; UpdatePath then moves every point to its new index. The list lives in native
/// memory, so the grid holds it by pointer.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct CTaskTurntablePointList
{
    private const int POINT_COUNT = 5;

    private CTaskTurntablePoint m_point0;
    private CTaskTurntablePoint m_point1;
    private CTaskTurntablePoint m_point2;
    private CTaskTurntablePoint m_point3;
    private CTaskTurntablePoint m_point4;

    /// <summary>
    /// A new list in the wheel's first order: convert DVD on top, then copy to go, disc utility,
    /// convert file and convert AVCHD.
    /// </summary>
    public static CTaskTurntablePointList* Create()
    {
        CTaskTurntablePointList* pList = (CTaskTurntablePointList*)Marshal.AllocHGlobal(sizeof(CTaskTurntablePointList));
        Task_Type[] order = { Task_Type.Task_ConvertDVD, Task_Type.Task_CopyToGo, Task_Type.Task_DiscUtility,
                              Task_Type.Task_ConvertFile, Task_Type.Task_ConvertAVCHD };
        for (int i = 0; i < POINT_COUNT; i++)
        {
            CTaskTurntablePoint* pPoint = pList->GetPointInfo(i);
            pPoint->m_TaskType = order[i];
            pPoint->m_nHeadTaskToTail = 0;
        }
        return pList;
    }

    public static void Delete(CTaskTurntablePointList* pList)
    {
        if (pList != null)
            Marshal.FreeHGlobal((IntPtr)pList);
    }

    public int Count()
    {
        return POINT_COUNT;
    }

    /// <summary>
    /// The point at index i, or null outside 0..Count()-1.
    /// </summary>
    public CTaskTurntablePoint* GetPointInfo(int i)
    {
        if (i < 0 || i >= POINT_COUNT)
            return null;
        fixed (CTaskTurntablePoint* pFirst = &m_point0)
        {
            return pFirst + i;
        }
    }

    /// <summary>
    /// Every point gets the hop count that carries the task's point to index 0; a task already on
    /// top, or not on the wheel, gives 0 hops.
    /// </summary>
    public void SetPointToTop(Task_Type eTaskType)
    {
        int nHops = 0;
        for (int i = 0; i < POINT_COUNT; i++)
        {
            if (GetPointInfo(i)->m_TaskType == eTaskType)
            {
                nHops = (POINT_COUNT - i) % POINT_COUNT;
                break;
            }
        }
        for (int i = 0; i < POINT_COUNT; i++)
            GetPointInfo(i)->m_nHeadTaskToTail = nHops;
    }

    /// <summary>
    /// Moves each point by its hop count, wrapping past the last index to 0.
    /// </summary>
    public void UpdatePath()
    {
        CTaskTurntablePoint* pOld = stackalloc CTaskTurntablePoint[POINT_COUNT];
        for (int i = 0; i < POINT_COUNT; i++)
            pOld[i] = *GetPointInfo(i);
        for (int i = 0; i < POINT_COUNT; i++)
            *GetPointInfo((i + pOld[i].m_nHeadTaskToTail) % POINT_COUNT) = pOld[i];
    }
}
