/*
 * Calls BringIntoView on the associated element each time Binding changes to a value that matches
 * Value; changes that arrive while no element is attached are ignored.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;

namespace MVVMHelpers.Behaviors
{
    public class RequestBringToViewBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty BindingProperty =
            DependencyProperty.Register("Binding", typeof(object), typeof(RequestBringToViewBehavior),
                new PropertyMetadata(null, OnBindingChanged));

        private static void OnBindingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (RequestBringToViewBehavior)d;
            if (behavior.AssociatedObject == null)
                return;

            if (IsEqual(e.NewValue, behavior.Value))
                behavior.AssociatedObject.BringIntoView();
        }

        #region properties

        public object Binding
        {
            get { return GetValue(BindingProperty); }
            set { SetValue(BindingProperty, value); }
        }

        public object Value { get; set; }

        #endregion properties

        /// <summary>
        /// Two nulls match, and a null binding never matches a non-null value. Otherwise value is
        /// converted to the binding's runtime type before Equals. Example: binding 3 (int) and
        /// value "3" convert to 3 and match, and a failed conversion counts as no match.
        /// </summary>
        public static bool IsEqual(object binding, object value)
        {
            if (binding == null)
            {
                if (value == null)
                    return true;
                else
                    return false;
            }

            try
            {
                object convertedValue = Convert.ChangeType(value, binding.GetType());
                return binding.Equals(convertedValue);
            }
            catch (Exception)
            {
                return false;
            }
        }


    }
}
