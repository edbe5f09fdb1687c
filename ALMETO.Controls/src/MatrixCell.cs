/*
 * A content control that carries a Selector-compatible IsSelected flag and reports its changes as
 * Selected and Unselected routed events. The static constructor adds this type as an owner of
 * Selector's IsSelected property and its two events, so code written against Selector sees the
 * same identifiers on a cell. The property change callback raises one event or the other depending
 * on the new value. Hit testing accepts only points or geometry inside the bounds of the cell's
 * rendered content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace ALMETO.Controls
{
    public class MatrixCell : ContentControl
    {
        #region Fields

        // Routed Events
        public static RoutedEvent SelectedEvent;
        public static readonly RoutedEvent UnselectedEvent;

        // Dependency Properties
        public static readonly DependencyProperty IsSelectedProperty;

        #endregion Fields

        #region Ctor

        static MatrixCell()
        {
            // AddOwner returns the same RoutedEvent object, so a handler for Selector.Selected on
            // an ancestor also receives this cell's events.
            SelectedEvent = Selector.SelectedEvent.AddOwner(typeof(MatrixCell));
            UnselectedEvent = Selector.UnselectedEvent.AddOwner(typeof(MatrixCell));

            // Because the property is shared, Selector.GetIsSelected and Selector.SetIsSelected
            // work on a cell as well.
            IsSelectedProperty = Selector.IsSelectedProperty.AddOwner(typeof(MatrixCell),
                new FrameworkPropertyMetadata(false, OnIsSelectedChanged));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(MatrixCell),
                new FrameworkPropertyMetadata(typeof(MatrixCell)));
        }

        #endregion Ctor

        #region Methods

        #region Event handling

        /// <summary>
        /// Handler do routed event Selected/Unselected, o valor da dependencty property
        /// IsSelected ditará o evento realmente disparado
        /// </summary>
        /// <param name="target">target da dependency property</param>
        /// <param name="e">evento originário do evento de modificação da propriedade IsSelected</param>
        static void OnIsSelectedChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            MatrixCell item = target as MatrixCell;

            // The Selector events are the same objects as the fields above, so raising them
            // reaches handlers added through Selected and Unselected. Example: setting IsSelected
            // from false to true raises Selected once, while setting the same value again raises
            // nothing, because the callback fires only on a change.
            RoutedEvent evt = (bool)e.NewValue ?
                Selector.SelectedEvent : Selector.UnselectedEvent;

            // The cell itself is the source, so handlers higher up can tell which cell changed.
            item.RaiseEvent(new RoutedEventArgs(evt, item));
        }

        /// <summary>
        /// Evento Selected
        /// </summary>
        public event RoutedEventHandler Selected
        {
            add { AddHandler(SelectedEvent, value); }
            remove { RemoveHandler(SelectedEvent, value); }
        }

        /// <summary>
        /// Evento Unselected
        /// </summary>
        public event RoutedEventHandler Unselected
        {
            add { AddHandler(UnselectedEvent, value); }
            remove { RemoveHandler(UnselectedEvent, value); }
        }

        #endregion Event handling

        #region Public properties

        /// <summary>
        /// Propriedade IsSelected
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        #endregion Public properties

        #region Override HitTestCore

        /// <summary>
        /// Este override faz com que a célula só apareça como hit validado se estiver com o mouse
        /// em uma posição específica dentro dela, em vez de o controle como um todo B-)
        /// </summary>
        /// <param name="hitTestParameters">a posição de hit</param>
        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
        {
            Point point = hitTestParameters.HitPoint;

            // GetDescendantBounds covers only what the cell and its descendants actually render,
            // so empty areas inside the cell's layout box do not hit.
            if (!VisualTreeHelper.GetDescendantBounds(this).Contains(point))
            {
                return null;
            }
            return new PointHitTestResult(this, point);
        }
        protected override GeometryHitTestResult HitTestCore(GeometryHitTestParameters hitTestParameters)
        {
            // The same bounds become a rectangle here, and FillContainsWithDetail reports whether
            // the hit geometry lies inside it, crosses it or misses it.
            Geometry geometry = new RectangleGeometry(VisualTreeHelper.GetDescendantBounds(this));

            return new GeometryHitTestResult(this,
                geometry.FillContainsWithDetail(hitTestParameters.HitGeometry));
        }
       

        #endregion Override HitTestCore
        #endregion Methods
    }
}
