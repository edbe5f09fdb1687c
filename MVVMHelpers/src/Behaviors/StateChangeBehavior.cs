/*
 * Moves the associated element into a visual state chosen by the current Binding value.
 * ValueToStateItems holds value-to-state-name pairs. On each non-null Binding change, and once on
 * attach for a value that arrived earlier, the collection is prepared for the value's runtime type
 * and looked up. The matching state is then applied with VisualStateManager.GoToElementState. A
 * value with no matching item leaves the state unchanged, and a state name the element cannot
 * enter raises an exception.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;

namespace MVVMHelpers.Behaviors
{
    public class StateChangeBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty BindingProperty =
            DependencyProperty.Register("Binding", typeof(object), typeof(StateChangeBehavior),
                new PropertyMetadata(null, OnBindingChanged));

        private static readonly DependencyPropertyKey ValueToStateItemsPropertyKey =
            DependencyProperty.RegisterReadOnly("ValueToStateItems", typeof(ValueToStateCollection), typeof(StateChangeBehavior),
                new FrameworkPropertyMetadata(new ValueToStateCollection()));

        public static readonly DependencyProperty ValueToStateItemsProperty = ValueToStateItemsPropertyKey.DependencyProperty;

        public StateChangeBehavior()
        {
            // The metadata default is a single collection shared by every instance, so each
            // behavior gets its own collection here.
            SetValue(ValueToStateItemsPropertyKey, new ValueToStateCollection());
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // A value that arrived before the element did is applied now.
            OnBindingChanged(this, new DependencyPropertyChangedEventArgs(BindingProperty, null, Binding));
        }

        private static void OnBindingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
                return;

            var behavior = (StateChangeBehavior)d;
            if (behavior.AssociatedObject == null)
                return;
            var items = behavior.ValueToStateItems;
            // Keys are rebuilt only when the runtime type differs from the last one, each item's
            // Value being converted with that type's converter; for an enum binding, a string
            // "Open" becomes the enum member Open.
            items.PrepareToKeyType(e.NewValue.GetType());
            var stateName = items.GetStateName(e.NewValue);
            if (stateName != null && !VisualStateManager.GoToElementState(behavior.AssociatedObject, stateName, true))
                throw new Exception();
        }

        #region properties

        public object Binding
        {
            get { return GetValue(BindingProperty); }
            set { SetValue(BindingProperty, value); }
        }

        public ValueToStateCollection ValueToStateItems
        {
            get { return (ValueToStateCollection)GetValue(ValueToStateItemsProperty); }
        }

        #endregion properties
    }
}
