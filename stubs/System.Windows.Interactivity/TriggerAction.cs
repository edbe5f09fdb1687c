// Stand-in for the System.Windows.Interactivity library, written here from its callers in this
// repository, not the real one.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// Something a trigger does when it fires. It is attached to the trigger's element, and the
    /// trigger calls Invoke with the parameter it fired with.
    /// </summary>
    public abstract class TriggerAction : AttachableObject
    {
        internal void CallInvoke(object parameter)
        {
            Invoke(parameter);
        }

        protected abstract void Invoke(object parameter);
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }
}
