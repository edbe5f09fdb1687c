/*
 * Lets a grid column be hidden through a bool Visible property without losing the Width and
 * MinWidth set on it. Changing Visible makes WPF coerce both properties again. The coerce
 * callbacks return zero while the column is hidden and hand back the stored value once it is
 * visible. This works because coercion changes only the effective value, never the base value.
 */
using System.Windows;
using System.Windows.Controls;

namespace ALMETO.Controls
{
    public class ColumnDefinitionExtended : ColumnDefinition
    {
        /// <summary>
        /// Visible property
        /// </summary>
        public static DependencyProperty VisibleProperty;

        /// <summary>
        /// Gets or sets wether the control is visible or hidden
        /// </summary>
        public bool Visible
        {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        static ColumnDefinitionExtended()
        {
            // The default of true means a column shows until told otherwise. OnVisibleChanged runs
            // only when the value actually changes.
            VisibleProperty = DependencyProperty.Register(
                "Visible",
                typeof(bool),
                typeof(ColumnDefinitionExtended),
                new PropertyMetadata(true, OnVisibleChanged));

            // One star matches the usual ColumnDefinition default. Attaching CoerceWidth here is
            // what lets Visible override any width set in markup or code.
            WidthProperty.OverrideMetadata(
                 typeof(ColumnDefinitionExtended),
                 new FrameworkPropertyMetadata(
                     new GridLength(1, GridUnitType.Star),
                     null,
                     CoerceWidth));

            MinWidthProperty.OverrideMetadata(
                typeof(ColumnDefinitionExtended),
                new FrameworkPropertyMetadata(
                    0.0,
                    null,
                    CoerceMinWidth));
        }

        /// <summary>
        /// These accessors work in the attached-property style on any DependencyObject. On a
        /// ColumnDefinitionExtended they behave the same as the Visible property.
        /// </summary>
        public static void SetVisible(DependencyObject obj, bool nVisible)
        {
            obj.SetValue(VisibleProperty, nVisible);
        }

        public static bool GetVisible(DependencyObject obj)
        {
            return (bool)obj.GetValue(VisibleProperty);
        }

        private static void OnVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            obj.CoerceValue(ColumnDefinition.WidthProperty);
            obj.CoerceValue(ColumnDefinition.MinWidthProperty);
        }

        private static object CoerceWidth(DependencyObject obj, object nValue)
        {
            // A hidden column gets an absolute width of zero, so a star column gives up its share
            // to the other columns.
            if (!(((ColumnDefinitionExtended)obj).Visible))
                return new GridLength(0.0);
            else
                return nValue;
        }

        private static object CoerceMinWidth(DependencyObject obj, object nValue)
        {
            if (!(((ColumnDefinitionExtended)obj).Visible))
                return 0.0;
            else
                return nValue;
        }
    }
}
