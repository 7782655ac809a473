/*
 * Joins two SliderBar controls into a start/end range selector for video cuts. Both sliders share
 * one set of drag callbacks, which tell them apart by sender. The delta callback refuses moves
 * that would make the thumbs meet or cross, and reports the accepted positions to the main grid's
 * PreviewGrid. SetRange turns each slider's current value into the other's limit, but only when it
 * runs.
 */
using CustomControls;
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;



class TwoThumbSlider
{
    /// <summary>
    /// Starts with the left thumb at 0 and the right at 100 over a range of 100. Either argument
    /// being null throws before any slider is touched.
    /// </summary>
    public TwoThumbSlider(SliderBar left, SliderBar right)
    {
        if (left == null || right == null)
        {
            throw new ArgumentNullException();
        }

        m_leftSlider = left;
        m_rightSlider = right;
        m_leftSlider.Value = 0;
        m_rightSlider.Value = 100;
        m_leftOrgWidth = (int)m_leftSlider.Width;
        m_rightOrgWidth = (int)m_rightSlider.Width;

        m_leftSlider.thumbDragStarted = new ThumbDragStarted(OnThumbDragStarted);
        m_rightSlider.thumbDragStarted = new ThumbDragStarted(OnThumbDragStarted);
        m_leftSlider.thumbDragDelta = new ThumbDragDelta(OnThumbDragDelta);
        m_rightSlider.thumbDragDelta = new ThumbDragDelta(OnThumbDragDelta);
        m_leftSlider.thumbDragCompleted = new ThumbDragCompleted(OnThumbDragCompleted);
        m_rightSlider.thumbDragCompleted = new ThumbDragCompleted(OnThumbDragCompleted);

        m_range = 100;
        SetRange();
    }

    /// <summary>
    /// The limits are copied once, not bound. After construction the left slider spans 0–100 (right
    /// value 100) and the right spans 0–100 (left value 0). Later thumb moves change neither limit
    /// until Range is set again.
    /// </summary>
    void SetRange()
    {
        m_leftSlider.Minimum = 0;
        m_rightSlider.Maximum = m_range;
        m_leftSlider.Maximum = m_rightSlider.Value;
        m_rightSlider.Minimum = m_leftSlider.Value;
    }

    public int Range
    {
        get { return m_range; }
        set { m_range = value; SetRange(); }
    }

    public int LeftThumbPos
    {
        get { return (int)m_leftSlider.Value; }
        set { m_leftSlider.Value = value; }
    }

    public int RightThumbPos
    {
        get { return (int)m_rightSlider.Value; }
        set { m_rightSlider.Value = value; }
    }

    protected bool OnThumbDragStarted(object sender, DragStartedEventArgs e)
    {
        return true;
    }

    /// <summary>
    /// Both values are read before this step is applied. The PreviewGrid is therefore told the
    /// positions as they stood at the start of the step.
    /// </summary>
    protected bool OnThumbDragDelta(object sender, DragDeltaEventArgs e)
    {
        double leftValue = m_leftSlider.Value;
        double rightValue = m_rightSlider.Value;
        double change = e.HorizontalChange;

        if (sender == m_leftSlider)
        {
            // Left check: with left 40, right 50 and change 12, 52 >= 50, so the move is refused
            // and PreviewGrid is not called.
            if (leftValue + change >= rightValue)
            {
                return false;
            }
        }
        else if (sender == m_rightSlider)
        {
            // Right check: with left 40, right 50 and change -10, 40 >= 40, so the move is
            // refused, since the thumbs may not meet.
            if (leftValue >= rightValue + change)
            {
                return false;
            }
        }

        if (sender == m_leftSlider)
        {
            if (CGridMgr.mainGrid.PreviewGrid != null)
            {
                CGridMgr.mainGrid.PreviewGrid.OnDragingVideoCutSlider((int)leftValue, (int)rightValue, true);
            }
        }
        else if (sender == m_rightSlider)
        {
            if (CGridMgr.mainGrid.PreviewGrid != null)
            {
                CGridMgr.mainGrid.PreviewGrid.OnDragingVideoCutSlider((int)leftValue, (int)rightValue, false);
            }
        }


        return true;
    }

    /// <summary>
    /// Sent on release of either thumb, whichever one was dragged.
    /// </summary>
    protected bool OnThumbDragCompleted(object sender, DragCompletedEventArgs e)
    {
        if (CGridMgr.mainGrid.PreviewGrid != null)
        {
            CGridMgr.mainGrid.PreviewGrid.BeginDragVideoCutSlider();
        }
        return true;
    }



    /// <summary>
    /// Hiding uses Hidden, not Collapsed, so the sliders keep their layout space, and it leaves
    /// IsEnabled as it was.
    /// </summary>
    public void ShowSliders(bool bShow, bool bEnable)
    {
        if (bShow)
        {
            m_leftSlider.Visibility = System.Windows.Visibility.Visible;
            m_rightSlider.Visibility = System.Windows.Visibility.Visible;
            m_leftSlider.IsEnabled = bEnable;
            m_rightSlider.IsEnabled = bEnable;
            return;
        }

        m_leftSlider.Visibility = System.Windows.Visibility.Hidden;
        m_rightSlider.Visibility = System.Windows.Visibility.Hidden;
    }

    /// <summary>
    /// Sets both values without calling SetRange. Each slider's Minimum and Maximum stay as they
    /// were, with no check that left stays below right.
    /// </summary>
    public void SetSlidersPos(int nLeftPos, int nRightPos)
    {
        m_leftSlider.Value = nLeftPos;
        m_rightSlider.Value = nRightPos;
    }



    SliderBar m_leftSlider;
    SliderBar m_rightSlider;

    int m_range;
    int m_leftOrgWidth;
    int m_rightOrgWidth;
}
