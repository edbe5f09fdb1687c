// Stand-in for the System.Windows.Interactivity library, written here from its callers in this
// repository, not the real one.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]

namespace System.Windows.Interactivity
{
    /// <summary>
    /// The attached collections Interaction.Triggers and Interaction.Behaviors. XAML fills them
    /// through GetTriggers and GetBehaviors, which create an element's collection on first use,
    /// keep it as a property value of the element and attach it to the element, so every trigger
    /// or behavior added to it attaches to the element at once.
    /// </summary>
    public static class Interaction
    {
        /// <summary>
        /// Registered under other names than Triggers and Behaviors: XAML finding a dependency
        /// property of the attached name would read its value, null at first, and not call the
        /// getters that create the collections.
        /// </summary>
        private static readonly DependencyProperty TriggersCollectionProperty = DependencyProperty.RegisterAttached("TriggersCollection", typeof(AttachableCollection<TriggerBase>), typeof(Interaction), new PropertyMetadata(null));

        private static readonly DependencyProperty BehaviorsCollectionProperty = DependencyProperty.RegisterAttached("BehaviorsCollection", typeof(AttachableCollection<Behavior>), typeof(Interaction), new PropertyMetadata(null));

        public static AttachableCollection<TriggerBase> GetTriggers(DependencyObject obj)
        {
            var triggers = (AttachableCollection<TriggerBase>)obj.GetValue(TriggersCollectionProperty);
            if (triggers == null)
            {
                triggers = new AttachableCollection<TriggerBase>();
                obj.SetValue(TriggersCollectionProperty, triggers);
                triggers.Attach(obj);
            }

            return triggers;
        }

        public static AttachableCollection<Behavior> GetBehaviors(DependencyObject obj)
        {
            var behaviors = (AttachableCollection<Behavior>)obj.GetValue(BehaviorsCollectionProperty);
            if (behaviors == null)
            {
                behaviors = new AttachableCollection<Behavior>();
                obj.SetValue(BehaviorsCollectionProperty, behaviors);
                behaviors.Attach(obj);
            }

            return behaviors;
        }
    }
}
