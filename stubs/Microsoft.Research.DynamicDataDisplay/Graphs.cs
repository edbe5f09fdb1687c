// Stand-in for the DynamicDataDisplay library, written here from its callers in this repository,
// not the real one.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.PointMarkers;

namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>
    /// An element drawing the points of its <see cref="DataSource"/>, placed on the screen through
    /// the viewport of the plotter it is attached to.
    /// </summary>
    public abstract class PointsGraphBase : FrameworkElement, IPlotterElement
    {
        private IPointDataSource _dataSource;

        public IPointDataSource DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                InvalidateVisual();
            }
        }

        public Plotter Plotter { get; private set; }

        public void OnPlotterAttached(Plotter plotter)
        {
            Plotter = plotter;
            InvalidateVisual();
        }

        public void OnPlotterDetaching(Plotter plotter)
        {
            Plotter = null;
        }

        /// <summary>
        /// The points of the data source in screen coordinates; none while the element has no
        /// data source or is not on a <see cref="Plotter2D"/>.
        /// </summary>
        protected IList<Point> GetScreenPoints()
        {
            var plotter = Plotter as Plotter2D;
            if (plotter == null || DataSource == null)
                return new Point[0];
            var transform = plotter.Viewport.Transform;
            return DataSource.GetPoints().Select(transform.DataToScreen).ToList();
        }
    }

    /// <summary>
    /// Joins the points of its data source with straight lines.
    /// </summary>
    public class LineGraph : PointsGraphBase
    {
        private static readonly Pen LinePen = new Pen(Brushes.Blue, 2);

        protected override void OnRender(DrawingContext drawingContext)
        {
            var points = GetScreenPoints();
            for (int i = 1; i < points.Count; i++)
                drawingContext.DrawLine(LinePen, points[i - 1], points[i]);
        }
    }

    /// <summary>
    /// Draws its <see cref="Marker"/> at each point of its data source.
    /// </summary>
    public class MarkerPointsGraph : PointsGraphBase
    {
        private PointMarker _marker;

        public PointMarker Marker
        {
            get { return _marker; }
            set
            {
                _marker = value;
                InvalidateVisual();
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (Marker == null)
                return;
            foreach (var point in GetScreenPoints())
                Marker.Render(drawingContext, point);
        }
    }
}
