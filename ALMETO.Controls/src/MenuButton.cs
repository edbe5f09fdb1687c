/*
 * A headered items control that wraps each item in a MenuItem container. A class-level handler
 * sets its IsMenuOpened flag, which is two-way bound by default, back to false whenever a MenuItem
 * click bubbles up to it, so picking an item closes the menu.
 */
using System.Windows;
using System.Windows.Controls;

namespace ALMETO.Controls
{
    public class MenuButton : HeaderedItemsControl
    {
        public bool IsMenuOpened
        {
            get { return (bool)GetValue(IsMenuOpenedProperty); }
            set { SetValue(IsMenuOpenedProperty, value); }
        }

        public static readonly DependencyProperty IsMenuOpenedProperty = DependencyProperty.RegisterAttached(nameof(IsMenuOpened), typeof(bool), typeof(MenuButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        static MenuButton()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MenuButton), new FrameworkPropertyMetadata(typeof(MenuButton)));

            // This is registered once for the type, so every MenuButton receives bubbled MenuItem
            // clicks. Clicks already marked handled never reach it, because handledEventsToo is
            // not set here.
            EventManager.RegisterClassHandler(typeof(MenuButton), MenuItem.ClickEvent, new RoutedEventHandler(OnMenuItemClick));
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MenuItem();
        }

        protected override bool ShouldApplyItemContainerStyle(DependencyObject container, object item)
        {
            return container is MenuItem;
        }

        public static void OnMenuItemClick(object sender, RoutedEventArgs e)
        {
            var instance = sender as MenuButton;

            if (instance != null)
            {
                instance.IsMenuOpened = false;
            }
        }
    }
}
