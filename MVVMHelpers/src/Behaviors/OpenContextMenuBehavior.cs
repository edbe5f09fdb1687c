/*
 * Opens the associated element's own context menu on a left-button release, anchored to that
 * element; without a context menu the release is ignored.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace MVVMHelpers.Behaviors
{
    public class OpenContextMenuBehavior : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.MouseLeftButtonUp += OnMouseUp;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.MouseLeftButtonUp -= OnMouseUp;
        }

        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (AssociatedObject.ContextMenu == null)
            {
                return;
            }
            // Setting PlacementTarget before IsOpen makes the menu position itself relative to
            // this element.
            AssociatedObject.ContextMenu.PlacementTarget = AssociatedObject;
            AssociatedObject.ContextMenu.IsOpen = true;
        }
    }
}
