/*
 * Tests the turntable's point list: SetPointToTop gives each point a hop count, then UpdatePath
 * rotates the list so the chosen task sits at index 0. GetPointInfo returns null outside
 * 0..Count()-1. Each test frees the list with Delete in a finally block, so it is released even
 * when an assertion throws.
 */
using Xunit;

public unsafe class TaskTurntablePointListTests
{
    // Clicking convert file (slot 3) moves every button two slots, so convert file lands on top
    // and the wheel keeps its order behind it.
    [Fact]
    public void SetPointToTopThenUpdatePathBringsTheTaskToTheTop()
    {
        CTaskTurntablePointList* pList = CTaskTurntablePointList.Create();
        try
        {
            pList->SetPointToTop(Task_Type.Task_ConvertFile);
            // The hop counts are read before UpdatePath, so they come from SetPointToTop alone.
            for (int i = 0; i < pList->Count(); i++)
                Assert.Equal(2, pList->GetPointInfo(i)->m_nHeadTaskToTail);

            pList->UpdatePath();

            // After two hops, index 0 holds the clicked task and indexes 1 to 4 follow in wheel
            // order.
            Assert.Equal(Task_Type.Task_ConvertFile, pList->GetPointInfo(0)->m_TaskType);
            Assert.Equal(Task_Type.Task_ConvertAVCHD, pList->GetPointInfo(1)->m_TaskType);
            Assert.Equal(Task_Type.Task_ConvertDVD, pList->GetPointInfo(2)->m_TaskType);
            Assert.Equal(Task_Type.Task_CopyToGo, pList->GetPointInfo(3)->m_TaskType);
            Assert.Equal(Task_Type.Task_DiscUtility, pList->GetPointInfo(4)->m_TaskType);
        }
        finally
        {
            CTaskTurntablePointList.Delete(pList);
        }
    }

    // The task already on top needs no hop, so the wheel does not turn.
    [Fact]
    public void TaskOnTopGetsNoHops()
    {
        CTaskTurntablePointList* pList = CTaskTurntablePointList.Create();
        try
        {
            pList->SetPointToTop(Task_Type.Task_ConvertDVD);
            pList->UpdatePath();
            // Index 3 is checked; in the first test every point got the same count.
            Assert.Equal(0, pList->GetPointInfo(3)->m_nHeadTaskToTail);
            Assert.Equal(Task_Type.Task_ConvertDVD, pList->GetPointInfo(0)->m_TaskType);
        }
        finally
        {
            CTaskTurntablePointList.Delete(pList);
        }
    }

    [Fact]
    public void GetPointInfoOutsideTheRangeIsNull()
    {
        CTaskTurntablePointList* pList = CTaskTurntablePointList.Create();
        try
        {
            // Both edges are probed: -1 just below the range, Count() just past it.
            Assert.True(pList->GetPointInfo(-1) == null);
            Assert.True(pList->GetPointInfo(pList->Count()) == null);
        }
        finally
        {
            CTaskTurntablePointList.Delete(pList);
        }
    }
}
