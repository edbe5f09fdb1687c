/*
 * A menu control with its own content slot that ties mouse capture to its IsMenuOpen flag. Setting
 * the flag true captures the mouse. While capture is held, a press outside the control or any
 * MenuItem click sets the flag back to false, and the change callback then releases capture. Both
 * closing handlers are class handlers that also receive events already marked handled, so a child
 * that handles a click still closes the menu.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ALMETO.Controls
{
    public class MenuButtonMenuBaseExtended : MenuBase
    {
        /// <summary>
        /// Two-way by default so a bound flag follows the menu when it closes itself.
        /// OnIsMenuOpenChanged keeps mouse capture in step with every change of the flag.
        /// </summary>
        public static readonly DependencyProperty IsMenuOpenProperty = DependencyProperty.RegisterAttached(nameof(IsMenuOpen), typeof(bool), typeof(MenuButtonMenuBaseExtended), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsMenuOpenChanged));

        public static readonly DependencyProperty ContentProperty;

        public static readonly DependencyProperty ContentTemplateProperty;

        public static readonly DependencyProperty ContentTemplateSelectorProperty;

        static MenuButtonMenuBaseExtended()
        {
            var owner = typeof(MenuButtonMenuBaseExtended);
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(owner,
                    new FrameworkPropertyMetadata(owner));

            // AddOwner reuses ContentControl's properties and their metadata, so a template can
            // bind Content, ContentTemplate and ContentTemplateSelector the same way it would on a
            // ContentControl.
            ContentProperty = ContentControl.ContentProperty.AddOwner(owner);
            ContentTemplateProperty = ContentControl.ContentTemplateProperty.AddOwner(owner);
            ContentTemplateSelectorProperty = ContentControl.ContentTemplateSelectorProperty.AddOwner(owner);

            EventManager.RegisterClassHandler(typeof(MenuButtonMenuBaseExtended), Mouse.PreviewMouseDownOutsideCapturedElementEvent, new MouseButtonEventHandler(OnMouseOutsideDown), handledEventsToo: true);
            EventManager.RegisterClassHandler(typeof(MenuButtonMenuBaseExtended), MenuItem.ClickEvent, new RoutedEventHandler(OnMenuItemClick), handledEventsToo: true);
        }

        private static void OnIsMenuOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var menuButton = (MenuButtonMenuBaseExtended)d;
            var value = (bool)e.NewValue;

            // The IsMouseCaptured checks skip capturing twice, and skip releasing a capture this
            // control does not hold, for example after another element has taken it.
            if (value && !menuButton.IsMouseCaptured)
            {
                menuButton.CaptureMouse();
            }
            else if (!value && menuButton.IsMouseCaptured)
            {
                menuButton.ReleaseMouseCapture();
            }
        }

        public bool IsMenuOpen
        {
            get { return (bool)GetValue(IsMenuOpenProperty); }
            set { SetValue(IsMenuOpenProperty, value); }
        }

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public DataTemplate ContentTemplate
        {
            get { return (DataTemplate)GetValue(ContentTemplateProperty); }
            set { SetValue(ContentTemplateProperty, value); }
        }

        public DataTemplateSelector ContentTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(ContentTemplateSelectorProperty); }
            set { SetValue(ContentTemplateSelectorProperty, value); }
        }

        protected override bool ShouldApplyItemContainerStyle(DependencyObject container, object item)
        {
            return container is MenuItem;
        }

        /// <summary>
        /// This event is raised only while this control holds capture, so it fires for presses
        /// outside once IsMenuOpen was set true. The cast holds because the handler is registered
        /// for this type only.
        /// </summary>
        private static void OnMouseOutsideDown(object sender, MouseButtonEventArgs e)
        {
            ((MenuButtonMenuBaseExtended)sender).IsMenuOpen = false;
        }

        private static void OnMenuItemClick(object sender, RoutedEventArgs e)
        {
            ((MenuButtonMenuBaseExtended)sender).IsMenuOpen = false;
        }
    }
}
