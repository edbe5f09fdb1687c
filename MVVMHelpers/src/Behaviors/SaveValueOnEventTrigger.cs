using System;
using System.Windows;
using System.Windows.Interactivity;

namespace MVVMHelpers.Behaviors
{
    /// <summary>
    /// Each time the trigger event fires, sets Value to TargetValue. Useful to watch properties that dont have a normal getter like checkbox ischecked
    /// </summary>
    public class SaveValueOnEventTrigger : System.Windows.Interactivity.EventTrigger
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(SaveValueOnEventTrigger));

        public static readonly DependencyProperty TargetValueProperty =
            DependencyProperty.Register("TargetValue", typeof(object), typeof(SaveValueOnEventTrigger));

        protected override void OnEvent(EventArgs eventArgs)
        {
            SetCurrentValue(ValueProperty, TargetValue);
        }

        #region Properties

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public object TargetValue
        {
            get { return GetValue(TargetValueProperty); }
            set { SetValue(TargetValueProperty, value); }
        }

        #endregion
    }
}
