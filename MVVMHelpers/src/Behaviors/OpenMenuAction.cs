/*
 * Trigger action that opens the ContextMenu in Menu at the pointer position; Menu must be set
 * before attach, since OnAttached uses it to set the placement.
 */
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MVVMHelpers.Behaviors
{
    public class OpenMenuAction : TriggerAction<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            Menu.PlacementTarget = AssociatedObject;
            Menu.Placement = PlacementMode.Mouse;
        }

        protected override void Invoke(object parameter)
        {
            Menu.IsOpen = true;
        }

        public ContextMenu Menu { get; set; }
    }
}
