// Stand-in for the System.Windows.Interactivity library, written here from its callers in this
// repository, not the real one.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// Adds to an element whatever its OnAttached hooks up, until OnDetaching unhooks it. It is
    /// attached by being put into Interaction.Behaviors of the element.
    /// </summary>
    public abstract class Behavior : AttachableObject
    {
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }
}
