/*
 * Writes the command parameter into a named property of a bound object. Source and Property are
 * dependency properties, so both can be data-bound. A change to either raises CanExecuteChanged,
 * so a bound button asks again whether the property exists on the new target. Execute repeats the
 * CanExecute check before writing, because callers may invoke it directly.
 */
namespace MVVMHelpers
{
    using ObjectExtensions;
    using System;
    using System.Windows;
    using System.Windows.Input;

    public class SetValueCommand : DependencyObject, ICommand
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(nameof(Source), typeof(object), typeof(SetValueCommand), new PropertyMetadata(OnSourceChanged));
        public static readonly DependencyProperty PropertyProperty = DependencyProperty.Register(nameof(Property), typeof(string), typeof(SetValueCommand), new PropertyMetadata(OnPropertyChanged));

        #region SourceProperty

        /// <summary>
        /// Gets or sets the object whose property is set.
        /// </summary>
        public object Source
        {
            get { return this.GetValue(SourceProperty); }
            set { this.SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Without this, a control bound to the command keeps the enabled state it read before
        /// Source arrived.
        /// </summary>
        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var cmd = d as SetValueCommand;
            cmd?.RaiseCanExecuteChanged();
        }
        #endregion

        #region PropertyProperty

        /// <summary>
        /// Gets or sets a name of a Source object property.
        /// </summary>
        public string Property
        {
            get { return (string)this.GetValue(PropertyProperty); }
            set { this.SetValue(PropertyProperty, value); }
        }

        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var cmd = d as SetValueCommand;
            cmd?.RaiseCanExecuteChanged();
        }
        #endregion

        public event EventHandler CanExecuteChanged;

        protected void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }

        public bool CanExecute(object parameter)
        {
            // Both conditions must hold: a null Source disables the command, and so does a
            // Property for which HasProperty returns false. The parameter itself is not checked.
            return Source != null && Source.HasProperty(Property);
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                // The parameter is passed on exactly as the command source supplied it, with no
                // conversion here, so a CommandParameter of "5" from XAML arrives as a string.
                Source.SetPropertyValue<object>(Property, parameter);
                Source.GetPropertyValueOrDefault<object>(Property);
            }
        }
    }
}
