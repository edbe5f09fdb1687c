// Stand-in for the System.Windows.Interactivity library, written here from its callers in this
// repository, not the real one.
using System.Reflection;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Fires each time its element raises the CLR event named EventName, and by default invokes
    /// its actions with the event's arguments. EventName is read when the trigger is attached;
    /// left unset, as in DataloggerContentView, it names the element's Loaded event.
    /// </summary>
    public class EventTrigger : TriggerBase
    {
        public static readonly DependencyProperty EventNameProperty = DependencyProperty.Register("EventName", typeof(string), typeof(EventTrigger), new PropertyMetadata("Loaded"));

        private EventInfo _event;
        private Delegate _handler;

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        /// <summary>
        /// OnEventRaised takes (object, EventArgs), so it can stand for any handler type whose
        /// arguments derive from EventArgs, RoutedEventHandler included.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            _event = AssociatedObject.GetType().GetEvent(EventName);
            _handler = Delegate.CreateDelegate(_event.EventHandlerType, this, ((EventHandler)OnEventRaised).Method);
            _event.AddEventHandler(AssociatedObject, _handler);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            _event.RemoveEventHandler(AssociatedObject, _handler);
            _event = null;
            _handler = null;
        }

        private void OnEventRaised(object sender, EventArgs eventArgs)
        {
            OnEvent(eventArgs);
        }

        protected virtual void OnEvent(EventArgs eventArgs)
        {
            InvokeActions(eventArgs);
        }
    }
}
