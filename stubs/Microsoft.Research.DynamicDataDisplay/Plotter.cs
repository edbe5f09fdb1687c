// Stand-in for the DynamicDataDisplay library, written here from its callers in this repository,
// not the real one.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>
    /// A part of a plotter: told when it is added to one and when it leaves it.
    /// </summary>
    public interface IPlotterElement
    {
        void OnPlotterAttached(Plotter plotter);

        void OnPlotterDetaching(Plotter plotter);

        Plotter Plotter { get; }
    }

    /// <summary>
    /// A control holding plotter elements: each one added to Children is attached to the plotter,
    /// and one that is also a UIElement is shown over the whole plotting area.
    /// </summary>
    public class Plotter : ContentControl
    {
        private readonly Grid _area = new Grid();

        public Plotter()
        {
            Content = _area;
            Children = new PlotterChildrenCollection(this);
        }

        public PlotterChildrenCollection Children { get; private set; }

        /// <summary>
        /// The panel the elements are shown in; its size is the size of the screen rectangle.
        /// </summary>
        public FrameworkElement Area
        {
            get { return _area; }
        }

        internal void OnChildAdded(IPlotterElement element)
        {
            var ui = element as UIElement;
            if (ui != null)
                _area.Children.Add(ui);
            element.OnPlotterAttached(this);
        }

        internal void OnChildRemoved(IPlotterElement element)
        {
            element.OnPlotterDetaching(this);
            var ui = element as UIElement;
            if (ui != null)
                _area.Children.Remove(ui);
        }
    }

    /// <summary>
    /// A plotter whose elements draw in the data coordinates of its <see cref="Viewport"/>.
    /// </summary>
    public class Plotter2D : Plotter
    {
        public Plotter2D()
        {
            Viewport = new Viewport2D(Area);
        }

        public Viewport2D Viewport { get; private set; }
    }

    public class PlotterChildrenCollection : Collection<IPlotterElement>
    {
        private readonly Plotter _plotter;

        public PlotterChildrenCollection(Plotter plotter)
        {
            _plotter = plotter;
        }

        /// <summary>
        /// Removes every element of the given type.
        /// </summary>
        public void RemoveAll(Type type)
        {
            foreach (var element in this.Where(type.IsInstanceOfType).ToList())
                Remove(element);
        }

        protected override void InsertItem(int index, IPlotterElement item)
        {
            base.InsertItem(index, item);
            _plotter.OnChildAdded(item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            _plotter.OnChildRemoved(item);
        }

        protected override void SetItem(int index, IPlotterElement item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            while (Count > 0)
                RemoveItem(Count - 1);
        }
    }

    public static class PlotterElementExtensions
    {
        public static void AddToPlotter(this IPlotterElement element, Plotter plotter)
        {
            plotter.Children.Add(element);
        }

        public static void RemoveFromPlotter(this IPlotterElement element)
        {
            if (element.Plotter != null)
                element.Plotter.Children.Remove(element);
        }
    }

    /// <summary>
    /// The data rectangle shown, <see cref="Visible"/>, stretched over the plotter's area.
    /// </summary>
    public class Viewport2D
    {
        private readonly FrameworkElement _area;

        public Viewport2D(FrameworkElement area)
        {
            _area = area;
            Visible = new DataRect(0, 0, 1, 1);
        }

        public DataRect Visible { get; set; }

        public CoordinateTransform Transform
        {
            get { return new CoordinateTransform(Visible, new Rect(0, 0, _area.ActualWidth, _area.ActualHeight)); }
        }
    }

    /// <summary>
    /// A rectangle in data coordinates, y growing upwards.
    /// </summary>
    public struct DataRect
    {
        public DataRect(double xMin, double yMin, double width, double height)
            : this()
        {
            XMin = xMin;
            YMin = yMin;
            Width = width;
            Height = height;
        }

        public double XMin { get; private set; }

        public double YMin { get; private set; }

        public double Width { get; private set; }

        public double Height { get; private set; }

        public double YMax
        {
            get { return YMin + Height; }
        }
    }

    /// <summary>
    /// Maps a data rectangle onto a screen rectangle; the screen's y grows downwards.
    /// </summary>
    public class CoordinateTransform
    {
        private readonly DataRect _data;
        private readonly Rect _screen;

        public CoordinateTransform(DataRect data, Rect screen)
        {
            _data = data;
            _screen = screen;
        }

        public Point DataToScreen(Point point)
        {
            return new Point(
                _screen.Left + (point.X - _data.XMin) / _data.Width * _screen.Width,
                _screen.Bottom - (point.Y - _data.YMin) / _data.Height * _screen.Height);
        }

        public Point ScreenToData(Point point)
        {
            return new Point(
                _data.XMin + (point.X - _screen.Left) / _screen.Width * _data.Width,
                _data.YMin + (_screen.Bottom - point.Y) / _screen.Height * _data.Height);
        }
    }

    public static class CoordinateUtilities
    {
        public static Point ScreenToData(this Point screenPoint, CoordinateTransform transform)
        {
            return transform.ScreenToData(screenPoint);
        }
    }
}
