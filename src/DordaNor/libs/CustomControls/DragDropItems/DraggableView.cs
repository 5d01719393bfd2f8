using System;
using Xamarin.Forms;

namespace DordaNor.libs.CustomControls.DragDropItems
{
    public enum DragMode
    {
        Touch
    }

    public enum DragDirectionType
    {
        Vertical
    }

    /// <summary>
    /// Content the user moves up and down with a finger. On release NewYValue holds the Y of the
    /// view's centre where it was dropped, in its parent's coordinates, and DragEnd is raised.
    /// </summary>
    public class DraggableView : ContentView
    {
        public event EventHandler DragStart;
        public event EventHandler DragEnd;

        public DragMode DragMode { get; set; }
        public DragDirectionType DragDirection { get; set; }
        /// <summary>
        /// Keeps the view inside its parent while it is dragged.
        /// </summary>
        public bool MustInParent { get; set; }
        public double NewYValue { get; private set; }

        public DraggableView()
        {
            PanGestureRecognizer pan = new PanGestureRecognizer();
            pan.PanUpdated += Pan_PanUpdated;
            GestureRecognizers.Add(pan);
        }

        void Pan_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    DragStart?.Invoke(this, EventArgs.Empty);
                    break;
                case GestureStatus.Running:
                    double y = e.TotalY;
                    if (MustInParent && Parent is VisualElement parent)
                    {
                        y = Math.Max(-Y, Math.Min(y, parent.Height - Y - Height));
                    }
                    TranslationY = y;
                    break;
                case GestureStatus.Completed:
                    NewYValue = Y + TranslationY + (Height / 2);
                    TranslationY = 0;
                    DragEnd?.Invoke(this, EventArgs.Empty);
                    break;
                case GestureStatus.Canceled:
                    TranslationY = 0;
                    break;
            }
        }
    }
}
