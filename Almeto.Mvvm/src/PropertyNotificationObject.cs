/*
 * Base class for objects that raise PropertyChanged. Each instance gets a PropertyNotifier wired
 * to RaisePropertyChanged, so subclasses set their fields through it and this object is the
 * sender. When nothing is subscribed, raising does nothing.
 */
using System.ComponentModel;

namespace Almeto.Mvvm
{
    public abstract class PropertyNotificationObject : INotifyPropertyChanged
    {
        protected PropertyNotificationObject()
        {
            PropertyNotifier = new PropertyNotifier(RaisePropertyChanged);
        }

        protected PropertyNotifier PropertyNotifier { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(PropertyChangedEventArgs args)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, args);
            }
        }
    }
}
