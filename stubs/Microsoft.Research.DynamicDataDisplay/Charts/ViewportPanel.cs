// Stand-in for the DynamicDataDisplay library, written here from its callers in this repository,
// not the real one.
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Research.DynamicDataDisplay.Charts
{
    /// <summary>
    /// Owns the ViewportBounds attached property: the data rectangle a child of a
    /// <see cref="ViewportHostPanel"/> is placed on.
    /// </summary>
    public static class ViewportPanel
    {
        public static readonly DependencyProperty ViewportBoundsProperty = DependencyProperty.RegisterAttached(
            "ViewportBounds", typeof(DataRect), typeof(ViewportPanel),
            new FrameworkPropertyMetadata(new DataRect(0, 0, 0, 0), FrameworkPropertyMetadataOptions.AffectsParentArrange));

        public static DataRect GetViewportBounds(DependencyObject obj)
        {
            return (DataRect)obj.GetValue(ViewportBoundsProperty);
        }

        public static void SetViewportBounds(DependencyObject obj, DataRect value)
        {
            obj.SetValue(ViewportBoundsProperty, value);
        }
    }

    /// <summary>
    /// A panel over the plotting area that places each child on the screen rectangle of its
    /// viewport bounds.
    /// </summary>
    public class ViewportHostPanel : Panel, IPlotterElement
    {
        public Plotter Plotter { get; private set; }

        public void OnPlotterAttached(Plotter plotter)
        {
            Plotter = plotter;
            InvalidateArrange();
        }

        public void OnPlotterDetaching(Plotter plotter)
        {
            Plotter = null;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in InternalChildren)
                child.Measure(availableSize);
            return new Size();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var plotter = Plotter as Plotter2D;
            foreach (UIElement child in InternalChildren)
            {
                if (plotter == null)
                {
                    child.Arrange(new Rect());
                    continue;
                }
                var bounds = ViewportPanel.GetViewportBounds(child);
                var transform = plotter.Viewport.Transform;
                var corner1 = transform.DataToScreen(new Point(bounds.XMin, bounds.YMin));
                var corner2 = transform.DataToScreen(new Point(bounds.XMin + bounds.Width, bounds.YMax));
                child.Arrange(new Rect(corner1, corner2));
            }
            return finalSize;
        }
    }
}
