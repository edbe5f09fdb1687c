/*
 * An integer spinner that shows OffString instead of the number when a chosen comparison between
 * Value and Minimum holds, and parses that string back to Minimum while IsOffable is set. The
 * OffValueComparison property picks one of three static predicates, and its change callback stores
 * the choice in a per-instance field that ConvertValueToText reads. The displayed text depends on
 * Minimum and Maximum, so a change to either refreshes it.
 */
using System;
using System.Windows;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.Primitives;

namespace ALMETO.Controls
{
    public class OffableIntegerUpDown : IntegerUpDown
    {
        public static readonly DependencyProperty IsOffableProperty = DependencyProperty.Register("IsOffable", typeof(bool), typeof(OffableIntegerUpDown), new PropertyMetadata(true));

        public static readonly DependencyProperty OffStringProperty = DependencyProperty.Register("OffString", typeof(string), typeof(OffableIntegerUpDown), new PropertyMetadata("Off"));

        public static readonly DependencyProperty OffValueComparisonProperty = DependencyProperty.Register("OffValueComparison", typeof(OffValueComparison), typeof(OffableIntegerUpDown), new PropertyMetadata(OffValueComparison.OnlyEqual, OnOffValueComparisonChanged));

        /// <summary>
        /// True when both are equal, including both null, since lifted != is false for two nulls.
        /// With Minimum 0, Value 0 gives true, while Value 1 or null gives false.
        /// </summary>
        private static readonly Func<int?, int?, bool> OnlyEqualValueComparisonFunc = (value, minimum) =>
        {
            if (value != minimum)
            {
                return false;
            }

            return value.HasValue == minimum.HasValue;
        };

        /// <summary>
        /// Lifted &gt; is false when either side is null, so the HasValue check rejects nulls. With
        /// Minimum 0, Values -3 and 0 give true and 1 gives false.
        /// </summary>
        private static readonly Func<int?, int?, bool> EqualOrLessValueComparisonFunc = (value, minimum) =>
        {
            if (value > minimum)
            {
                return false;
            }

            return value.HasValue && minimum.HasValue;
        };

        /// <summary>
        /// The strict form of the previous predicate: with Minimum 0, Value -1 gives true while 0
        /// gives false.
        /// </summary>
        private static readonly Func<int?, int?, bool> OnlyLessValueComparisonFunc = (value, minimum) =>
        {
            if (value >= minimum)
            {
                return false;
            }

            return value.HasValue && minimum.HasValue;
        };

        /// <summary>
        /// Starts at the predicate that matches the property default, because the change callback
        /// does not run for the default value.
        /// </summary>
        private Func<int?, int?, bool> _offValueComparisonFunc = OnlyEqualValueComparisonFunc;

        public bool IsOffable
        {
            get { return (bool)GetValue(IsOffableProperty); }
            set { SetValue(IsOffableProperty, value); }
        }

        public string OffString
        {
            get { return (string)GetValue(OffStringProperty); }
            set { SetValue(OffStringProperty, value); }
        }

        private static void OnOffValueComparisonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((OffableIntegerUpDown)d).OnOffValueComparisonChanged((OffValueComparison)e.OldValue, (OffValueComparison)e.NewValue);
        }

        protected virtual void OnOffValueComparisonChanged(OffValueComparison oldValue, OffValueComparison newValue)
        {
            // Any other value leaves the previous predicate in place.
            switch (newValue)
            {
                case OffValueComparison.OnlyEqual:
                    _offValueComparisonFunc = OnlyEqualValueComparisonFunc;
                    break;
                case OffValueComparison.EqualOrLess:
                    _offValueComparisonFunc = EqualOrLessValueComparisonFunc;
                    break;
                case OffValueComparison.OnlyLess:
                    _offValueComparisonFunc = OnlyLessValueComparisonFunc;
                    break;
            }
        }

        public OffValueComparison OffValueComparison
        {
            get { return (OffValueComparison)GetValue(OffValueComparisonProperty); }
            set { SetValue(OffValueComparisonProperty, value); }
        }

        protected override string ConvertValueToText()
        {
            if (IsOffable && _offValueComparisonFunc(Value, Minimum))
            {
                return OffString;
            }

            return base.ConvertValueToText();
        }

        protected override int? ConvertTextToValue(string text)
        {
            // With IsOffable false, the OffString text goes to normal integer parsing.
            if (IsOffable && text == OffString)
            {
                return Minimum;
            }

            return base.ConvertTextToValue(text);
        }

        protected override void OnMinimumChanged(int? oldValue, int? newValue)
        {
            base.OnMinimumChanged(oldValue, newValue);
            // Minimum feeds the off comparison, so the text is resynced with Value after Minimum
            // moves. Under OnlyEqual, for example, Value 5 shows as OffString once Minimum is
            // raised to 5.
            SyncTextAndValueProperties(false, null);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == MaximumProperty)
            {
                // Makes Text re-evaluate when Maximum changes, so the display refreshes without a
                // new Value.
                InvalidateProperty(InputBase.TextProperty);
            }
        }
    }

    public enum OffValueComparison
    {
        OnlyEqual,
        EqualOrLess,
        OnlyLess
    }
}
