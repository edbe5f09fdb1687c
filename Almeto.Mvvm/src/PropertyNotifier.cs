/*
 * Sets a backing field and raises a property change only when the value really changed, using the
 * raise delegate given at construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Almeto.Mvvm
{
    public class PropertyNotifier
    {
        private readonly Action<PropertyChangedEventArgs> _raisePropertyChanged;

        public PropertyNotifier(Action<PropertyChangedEventArgs> raisePropertyChanged)
        {
            _raisePropertyChanged = raisePropertyChanged;
        }

        public bool SetAndRaiseIfNecessary<T>(ref T field, T value, Action<T, T> onChanged = null, [CallerMemberName] string propertyName = null)
        {
            // Equality uses EqualityComparer<T>.Default, so setting 5 over 5 returns false and
            // runs neither the callback nor the event.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            var oldValue = field;
            field = value;

            // onChanged receives the old and new values after the field is written and before the
            // event is raised.
            if (onChanged != null)
            {
                onChanged(oldValue, value);
            }

            _raisePropertyChanged(new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
