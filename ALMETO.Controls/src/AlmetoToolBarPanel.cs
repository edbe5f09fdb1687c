/*
 * Lays out toolbar items in one row from the left and fills whatever width is left with a logo.
 * Setting Logo or SmallLogo adds that element to the panel's children. Both layout passes tell the
 * logos apart from ordinary items by reference. Measuring sizes the items, records the tallest
 * height in a shared field and sizes both logos without limits. Arranging then shows the large
 * logo if it fits the leftover width, otherwise the small one if that fits, and collapses
 * whichever logo is not shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ALMETO.Controls
{
    public class AlmetoToolBarPanel : Panel
    {
        #region Fields

        #region DependencyProperties

        /// <summary>
        /// DependencyProperty do Logo.
        /// </summary>
        public static readonly DependencyProperty LogoProperty = DependencyProperty.Register(
            "Logo", typeof(UIElement), typeof(AlmetoToolBarPanel),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure | 
                FrameworkPropertyMetadataOptions.AffectsRender, OnLogoChanged));

        /// <summary>
        /// DependencyProperty do SmallLogo.
        /// </summary>
        public static readonly DependencyProperty SmallLogoProperty = DependencyProperty.Register(
            "SmallLogo", typeof(UIElement), typeof(AlmetoToolBarPanel),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure | 
                FrameworkPropertyMetadataOptions.AffectsRender, OnSmallLogoChanged));
        #endregion

        /// <summary>
        /// Holds the tallest item height from the last measure. Arranging reuses it as the row
        /// height and as the panel's height, and logos never count toward it.
        /// </summary>
        private double _maxHeight;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Método executado quando o valor da dependency property <c>Logo</c> for alterado.
        /// </summary>
        /// <param name="d">O objeto que teve sua propriedade alterada.</param>
        /// <param name="e">As informações da propriedade alterada.</param>
        private static void OnLogoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AlmetoToolBarPanel)d).RemoveOldAddNew(e.OldValue as UIElement, e.NewValue as UIElement);
        }

        /// <summary>
        /// Obtém ou define a propriedade Logo.
        /// </summary>
        public UIElement Logo
        {
            get { return (UIElement)GetValue(LogoProperty); }
            set { SetValue(LogoProperty, value); }
        }

        /// <summary>
        /// Método executado quando o valor da dependency property <c>SmallLogo</c> for alterado.
        /// </summary>
        /// <param name="d">O objeto que teve sua propriedade alterada.</param>
        /// <param name="e">As informações da propriedade alterada.</param>
        private static void OnSmallLogoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AlmetoToolBarPanel)d).RemoveOldAddNew(e.OldValue as UIElement, e.NewValue as UIElement);
        }

        /// <summary>
        /// Obtém ou define a propriedade SmallLogo.
        /// </summary>
        public UIElement SmallLogo
        {
            get { return (UIElement)GetValue(SmallLogoProperty); }
            set { SetValue(SmallLogoProperty, value); }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            _maxHeight = 0;

            // Adds up each item's desired width; an infinite available width stays out of the sum.
            double itemsWidth = 0;
            for (int i = 0; i < InternalChildren.Count; ++i)
            {
                UIElement child = InternalChildren[i];
                if (child != Logo && child != SmallLogo)
                {
                    // Every item is measured against the full available size, not the space still
                    // left.
                    child.Measure(availableSize);
                    itemsWidth = itemsWidth + child.DesiredSize.Width;
                    _maxHeight = Math.Max(_maxHeight, child.DesiredSize.Height);
                }
            }

            // Infinite room makes DesiredSize the logo's natural size, which arranging compares
            // against the leftover width.
            Size infSize = new Size(Double.PositiveInfinity, Double.PositiveInfinity);
            if (Logo != null)
                Logo.Measure(infSize);
            if (SmallLogo != null)
                SmallLogo.Measure(infSize);

            // The desired width is the summed width of the items. Example: available 500 with items
            // of 120 and 80 gives a desired width of 200.
            availableSize.Width = itemsWidth;
            availableSize.Height = _maxHeight;

            return availableSize;
        }


        protected override Size ArrangeOverride(Size finalSize)
        {
            Point point = new Point();
            double remainingWidth = finalSize.Width;

            for (int i = 0; i < InternalChildren.Count; i++)
            {
                UIElement child = InternalChildren[i];
                if (child != Logo && child != SmallLogo)
                {
                    // Ajusta-se ao restante do espaço.
                    double width = Math.Min(remainingWidth, child.DesiredSize.Width);
                    Rect rect = new Rect(point, new Size(width, _maxHeight));

                    child.Arrange(rect);
                    point.X = point.X + width;
                    remainingWidth = remainingWidth - width;
                }
            }
            // The large logo wins whenever it fits, and it receives all the leftover width, not
            // just its own. Example: with 300 left and a 250-wide Logo, Logo spans 300 and
            // SmallLogo is collapsed.
            if (Logo != null && remainingWidth >= Logo.DesiredSize.Width)
            {
                Logo.Arrange(new Rect(point, new Size(remainingWidth, _maxHeight)));
                Logo.Visibility = Visibility.Visible;
                if (SmallLogo != null)
                    SmallLogo.Visibility = Visibility.Collapsed;
            }
            else
            {
                if (Logo != null)
                    Logo.Visibility = Visibility.Collapsed;

                if (SmallLogo != null)
                {
                    // If neither logo fits, both end up collapsed.
                    if (remainingWidth >= SmallLogo.DesiredSize.Width)
                    {
                        SmallLogo.Arrange(new Rect(point, new Size(remainingWidth, _maxHeight)));
                        SmallLogo.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        SmallLogo.Visibility = Visibility.Collapsed;
                    }
                }
            }
            // The returned height is the tallest item, whatever height was offered.
            finalSize.Height = _maxHeight;

            return finalSize;
        }

        /// <summary>
        /// Remove o elemento antigo da collection e adiciona o novo elemento.
        /// </summary>
        /// <param name="oldElement">O elemento antigo.</param>
        /// <param name="newElement">O elemento novo.</param>
        private void RemoveOldAddNew(UIElement oldElement, UIElement newElement)
        {
            // The old element is removed before the new one is added. A null on either side is
            // skipped, so clearing a logo only removes it.
            if (oldElement != null)
                InternalChildren.Remove(oldElement);
            if (newElement != null)
                InternalChildren.Add(newElement);
        }

        #endregion Methods
    }
}
