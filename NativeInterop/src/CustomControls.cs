using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CustomControls
{
    /// <summary>
    /// A drag handler of a SliderBar's thumb; returning false refuses the drag step.
    /// </summary>
    public delegate bool ThumbDragStarted(object sender, DragStartedEventArgs e);
    public delegate bool ThumbDragDelta(object sender, DragDeltaEventArgs e);
    public delegate bool ThumbDragCompleted(object sender, DragCompletedEventArgs e);

    public enum CheckState
    {
        Unchecked = 0,
        Checked = 1,
        Indeterminate = 2
    }

    public class TreeListView : TreeView
    {
    }

    /// <summary>
    /// Header holds the row's ConvertDVDTreeListViewItemData.
    /// </summary>
    public class TreeListViewItem : TreeViewItem
    {
    }

    public class EditBox : TextBox
    {
    }

    /// <summary>
    /// A Slider whose thumb drags go through the public delegates first; a delegate that returns
    /// false keeps the slider from taking that step.
    /// </summary>
    public class SliderBar : Slider
    {
        public ThumbDragStarted thumbDragStarted;
        public ThumbDragDelta thumbDragDelta;
        public ThumbDragCompleted thumbDragCompleted;

        protected override void OnThumbDragStarted(DragStartedEventArgs e)
        {
            if (thumbDragStarted != null && !thumbDragStarted(this, e))
                return;
            base.OnThumbDragStarted(e);
        }

        protected override void OnThumbDragDelta(DragDeltaEventArgs e)
        {
            if (thumbDragDelta != null && !thumbDragDelta(this, e))
                return;
            base.OnThumbDragDelta(e);
        }

        protected override void OnThumbDragCompleted(DragCompletedEventArgs e)
        {
            if (thumbDragCompleted != null && !thumbDragCompleted(this, e))
                return;
            base.OnThumbDragCompleted(e);
        }
    }
}
