// Stand-in for the Xceed.Wpf.Toolkit library, written here from its callers in this repository,
// not the real one.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;

namespace Xceed.Wpf.Toolkit.Primitives
{
    /// <summary>
    /// Holds a nullable Value kept between Minimum and Maximum, and keeps Text and Value in step:
    /// a new Value is written to Text through ConvertValueToText, a new Text is read into Value
    /// through ConvertTextToValue and then written back as the clamped value's text. For example,
    /// with Minimum 0 and Maximum 10, setting Text to "15" gives Value 10 and Text "10".
    /// </summary>
    public abstract class UpDownBase<T> : InputBase where T : struct
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(T?), typeof(UpDownBase<T>), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(T?), typeof(UpDownBase<T>), new PropertyMetadata(null, OnMinimumChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(T?), typeof(UpDownBase<T>), new PropertyMetadata(null, OnMaximumChanged));

        /// <summary>
        /// Set while one of Text and Value is being written from the other, so that write does
        /// not start the opposite one.
        /// </summary>
        private bool _isSyncing;

        public T? Value
        {
            get { return (T?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public T? Minimum
        {
            get { return (T?)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public T? Maximum
        {
            get { return (T?)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// A null Value, Minimum or Maximum takes no part in the clamping.
        /// </summary>
        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            var upDown = (UpDownBase<T>)d;
            var value = (T?)baseValue;
            var comparer = Comparer<T?>.Default;

            if (value != null && upDown.Minimum != null && comparer.Compare(value, upDown.Minimum) < 0)
            {
                return upDown.Minimum;
            }

            if (value != null && upDown.Maximum != null && comparer.Compare(value, upDown.Maximum) > 0)
            {
                return upDown.Maximum;
            }

            return value;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((UpDownBase<T>)d).SyncTextAndValueProperties(false, null);
        }

        private static void OnMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((UpDownBase<T>)d).OnMinimumChanged((T?)e.OldValue, (T?)e.NewValue);
        }

        /// <summary>
        /// Clamps Value again to the new Minimum.
        /// </summary>
        protected virtual void OnMinimumChanged(T? oldValue, T? newValue)
        {
            CoerceValue(ValueProperty);
        }

        private static void OnMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        protected override void OnTextChanged(string oldValue, string newValue)
        {
            SyncTextAndValueProperties(true, newValue);
        }

        /// <summary>
        /// With updateValueFromText, Value is first set from text; in both cases Text is then
        /// written from Value. SetCurrentValue keeps any binding on either property in place.
        /// </summary>
        protected void SyncTextAndValueProperties(bool updateValueFromText, string text)
        {
            if (_isSyncing)
            {
                return;
            }

            _isSyncing = true;
            try
            {
                if (updateValueFromText)
                {
                    SetCurrentValue(ValueProperty, ConvertTextToValue(text));
                }

                SetCurrentValue(TextProperty, ConvertValueToText());
            }
            finally
            {
                _isSyncing = false;
            }
        }

        /// <summary>
        /// A null Value gives an empty text.
        /// </summary>
        protected virtual string ConvertValueToText()
        {
            return Convert.ToString(Value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// An empty text gives a null Value; any other text is parsed in the current culture.
        /// </summary>
        protected virtual T? ConvertTextToValue(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            return (T)Convert.ChangeType(text, typeof(T), CultureInfo.CurrentCulture);
        }
    }
}
