/*
 * Creates two shared diagonal gradient brushes once, in the static constructor: NormalBrush runs
 * from green to red, and TraceBrush runs the same way with blue and gray bands at its ends.
 */
using System.Windows;
using System.Windows.Media;

namespace EFI_PRO.Mapa
{
    internal static class MapaBrushes
    {
        public static readonly Brush NormalBrush;
        public static readonly Brush TraceBrush;

        static MapaBrushes()
        {
            // Absolute mapping puts the start and end points in the element's own coordinate units
            // rather than as fractions of its bounds.
            NormalBrush =
                new LinearGradientBrush(startColor: Colors.Green, endColor: Colors.Red, startPoint: new Point(0d, 0d)
                    , endPoint: new Point(1d, 1d)) {MappingMode = BrushMappingMode.Absolute};

            var traceBrush = new LinearGradientBrush { MappingMode = BrushMappingMode.Absolute};
            traceBrush.StartPoint = new Point(0d, 0d);
            traceBrush.EndPoint = new Point(1d, 1d);
            // Green sits at 10% and red at 90%, so blue and gray fill only the first and last
            // tenth of the gradient.
            traceBrush.GradientStops.Add(new GradientStop { Color = Colors.Blue, Offset = 0});
            traceBrush.GradientStops.Add(new GradientStop { Color = Colors.Green, Offset = 0.1d });
            traceBrush.GradientStops.Add(new GradientStop { Color = Colors.Red, Offset = 0.9d });
            traceBrush.GradientStops.Add(new GradientStop { Color = Colors.Gray, Offset = 1 });
            TraceBrush = traceBrush;
        }

    }

}
