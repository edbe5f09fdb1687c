// Stand-in for the DynamicDataDisplay library, written here from its callers in this repository,
// not the real one.
using System.Windows;
using System.Windows.Media;

namespace Microsoft.Research.DynamicDataDisplay.PointMarkers
{
    /// <summary>
    /// Draws the mark of one point.
    /// </summary>
    public abstract class PointMarker
    {
        public abstract void Render(DrawingContext drawingContext, Point screenPoint);
    }

    /// <summary>
    /// A mark filled with <see cref="Fill"/>, <see cref="Size"/> wide.
    /// </summary>
    public abstract class ShapePointMarker : PointMarker
    {
        protected ShapePointMarker()
        {
            Fill = Brushes.Black;
            Size = 5;
        }

        public Brush Fill { get; set; }

        public double Size { get; set; }
    }

    public class CirclePointMarker : ShapePointMarker
    {
        public override void Render(DrawingContext drawingContext, Point screenPoint)
        {
            drawingContext.DrawEllipse(Fill, null, screenPoint, Size / 2, Size / 2);
        }
    }
}
