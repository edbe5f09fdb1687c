// Stand-in for the System.Windows.Interactivity library, written here from its callers in this
// repository, not the real one.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// What behaviors, triggers and actions share: each is attached to one element at a time by
    /// the collection holding it. Being a Freezable inside a FreezableCollection that the element
    /// holds as a property value, it takes the element as inheritance context, so bindings on its
    /// properties resolve against the element's DataContext.
    /// </summary>
    public abstract class AttachableObject : Freezable
    {
        /// <summary>
        /// The element attached to; null while detached.
        /// </summary>
        protected DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = dependencyObject;
            OnAttached();
        }

        /// <summary>
        /// OnDetaching still sees AssociatedObject, so it can unhook what OnAttached hooked.
        /// </summary>
        internal void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        /// <summary>
        /// Freezable copies start from a new instance of the same type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }
}
