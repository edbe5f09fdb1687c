/*
 * Lets a templated pair of repeat buttons step a Selector's selection through its items one
 * position at a time. The static constructor points the control at its default theme style.
 * OnApplyTemplate finds the two named buttons in the applied template and hooks their Click
 * events. Each handler then moves SelectedIndex by one while keeping it inside the item range.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace ALMETO.Controls
{
    /// <summary>
    ///     A simple numeric up down control 
    ///     A selectable control that allows scrolling up and down through
    ///     a set of items (or incrementing/decrementing numeric values).
    /// </summary>
    /// <remarks>
    ///     Due to the fact that this control derives from selector - if the 
    ///     items source is not a collection of numbers - the side effect of this
    ///     is that the spinner will allow scrolling through a list of objects - 
    ///     and display the nth entry in that list corresponding to the 
    ///     currently selected item (a list of objects doesn't make a lot
    ///     of sense for a spinner - but it doesn't prevent it either!).
    /// </remarks>
    ///<example>
    ///    <code lang="none" escaped="true">
    ///         &lt;toolkit:ButtonSpinner Width="Auto"&gt;
    ///		    &lt;sys:Int32&gt;10&lt;/sys:Int32&gt;
    ///		    &lt;sys:Int32&gt;20&lt;/sys:Int32&gt;
    ///		    &lt;sys:Int32&gt;30&lt;/sys:Int32&gt;
    ///	&lt;/toolkit:ButtonSpinner&gt;
    ///
    ///      </code>
    ///</example>
    [TemplatePart(Name=SpinUpButtonPartName, Type=typeof(RepeatButton))]
    [TemplatePart(Name = SpinDownButtonPartName, Type = typeof(RepeatButton))]
	public class ButtonSpinner : Selector
	{
		private RepeatButton _spinUpButton, _spinDownButton;

		/// <summary>
		/// The name of the Part representing the up control
		/// </summary>
		public const string SpinUpButtonPartName = "PART_SpinUpButton";
		/// <summary>
		/// The name of the Part representing the down control
		/// </summary>
		public const string SpinDownButtonPartName = "PART_SpinDownButton";

        /// <summary>
        /// Overriding the default style key makes WPF look up a style keyed by this type, so the
        /// template holding both named parts comes from that style unless a Template is set
        /// directly.
        /// </summary>
        static ButtonSpinner()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonSpinner), new FrameworkPropertyMetadata(typeof(ButtonSpinner)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Both parts are looked up by the names declared in the TemplatePart attributes on the
            // class.
            _spinUpButton = (RepeatButton) GetTemplateChild(SpinUpButtonPartName);
            _spinDownButton = (RepeatButton) GetTemplateChild(SpinDownButtonPartName);

            _spinUpButton.Click += OnSpinUpButtonClick;
            _spinDownButton.Click += OnSpinDownButtonClick;
        }

        private void OnSpinUpButtonClick(object sender, RoutedEventArgs e)
        {
            // With three items the index climbs from 0 to 2 and then stays at 2. With no selection
            // (-1), a click selects index 0. With no items, -1 < -1 is false and nothing happens.
            if (SelectedIndex < Items.Count - 1)
                SelectedIndex++;
        }

        private void OnSpinDownButtonClick(object sender, RoutedEventArgs e)
        {
            // The index stops at 0, and an empty selection (-1) is never changed by the down
            // button.
            if (SelectedIndex > 0)
                SelectedIndex--;
        }
    }
}
