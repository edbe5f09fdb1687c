// Stand-in for the System.Windows.Interactivity library, written here from its callers in this
// repository, not the real one.
using System.Windows.Markup;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Holds the actions written inside it in XAML, attaches them to its own element, and invokes
    /// them all, in order, when it fires.
    /// </summary>
    [ContentProperty("Actions")]
    public abstract class TriggerBase : AttachableObject
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly("Actions", typeof(AttachableCollection<TriggerAction>), typeof(TriggerBase), new PropertyMetadata(null));

        /// <summary>
        /// Set as a property value, the collection takes the trigger as inheritance context and
        /// passes it on to the actions.
        /// </summary>
        protected TriggerBase()
        {
            SetValue(ActionsPropertyKey, new AttachableCollection<TriggerAction>());
        }

        public AttachableCollection<TriggerAction> Actions
        {
            get { return (AttachableCollection<TriggerAction>)GetValue(ActionsPropertyKey.DependencyProperty); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            Actions.Attach(AssociatedObject);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            Actions.Detach();
        }

        protected void InvokeActions(object parameter)
        {
            foreach (var action in Actions)
            {
                action.CallInvoke(parameter);
            }
        }
    }
}
