/*
 * Previews a ComboBox item as the selection while the pointer highlights it, and restores the
 * earlier selection when the highlight leaves without a click. Once the item containers exist,
 * either at attach or at the generator's first ContainersGenerated status, every ComboBoxItem gets
 * an IsHighlighted change handler and a PreviewMouseUp handler. The highlight handler swaps
 * SelectedItem. The mouse-up handler marks the highlighted item as chosen, so losing its highlight
 * keeps the selection. Detach removes the handlers from every item that still has a container.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;

namespace MVVMHelpers.Behaviors
{
    //https://stackoverflow.com/questions/2869645/combobox-live-preview
    public class LivePreviewBehavior : Behavior<ComboBox>
    {
        #region fields
        /// <summary>
        /// Selection from before the current preview, restored when a highlight ends without a
        /// click.
        /// </summary>
        private object _lastSelectedItem;
        /// <summary>
        /// Set while this behavior writes SelectedItem, so highlight changes caused by that write
        /// are ignored instead of re-entering the handler.
        /// </summary>
        private bool _semaforo;
        /// <summary>
        /// Set by a mouse-up on an item and consumed by the next loss of highlight, which then
        /// keeps the previewed item selected.
        /// </summary>
        private bool _selected;
        private readonly DependencyPropertyDescriptor IsHighlightedPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(ComboBoxItem.IsHighlightedProperty, typeof (ComboBoxItem));
        #endregion fields

        protected override void OnAttached()
        {
            base.OnAttached();
            if (AssociatedObject.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                AddEventHandlers();
            }
            else
            {
                AssociatedObject.ItemContainerGenerator.StatusChanged += OnStatusChanged;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.ItemContainerGenerator.StatusChanged -= OnStatusChanged;
            int count = AssociatedObject.Items.Count;
            for (int i = 0; i < count; i++)
            {
                var item = AssociatedObject.ItemContainerGenerator.ContainerFromIndex(i) as ComboBoxItem;
                if (item == null)
                    continue;
                IsHighlightedPropertyDescriptor.RemoveValueChanged(item, OnIsHighlightedChanged);
                item.PreviewMouseUp -= OnPreviewMouseUp;
            }
        }

        #region handlers

        private void OnStatusChanged(object sender, EventArgs e)
        {
            var gen = sender as ItemContainerGenerator;
            if (gen.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                return;
            // Unsubscribes so the item handlers are added only once.
            gen.StatusChanged -= OnStatusChanged;

            AddEventHandlers();
        }

        private void OnIsHighlightedChanged(object sender, EventArgs e)
        {
            var item = sender as ComboBoxItem;
            if (_semaforo)
                return;

            var cb = ItemsControl.ItemsControlFromItemContainer(item) as ComboBox;
            if (item.IsHighlighted)
            {
                _lastSelectedItem = cb.SelectedItem;

                _semaforo = true;
                // SetCurrentValue changes the selection without replacing a binding on
                // SelectedItem. Example: with A selected, highlighting B stores A and selects B;
                // if B then loses highlight without a click, A is selected again.
                cb.SetCurrentValue(Selector.SelectedItemProperty, cb.ItemContainerGenerator.ItemFromContainer(item));
                _semaforo = false;
            }
            else
            {
                if (!_selected)
                {
                    _semaforo = true;
                    cb.SetCurrentValue(Selector.SelectedItemProperty, _lastSelectedItem);
                    _semaforo = false;
                }
                else
                    _selected = false;
            }
        }

        private void OnPreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _selected = true;
        }

        #endregion handlers

        private void AddEventHandlers()
        {
            var count = AssociatedObject.Items.Count;
            for (int i = 0; i < count; i++)
            {
                var item = AssociatedObject.ItemContainerGenerator.ContainerFromIndex(i) as ComboBoxItem;
                IsHighlightedPropertyDescriptor.AddValueChanged(item, OnIsHighlightedChanged);
                item.PreviewMouseUp += OnPreviewMouseUp;
            }
        }
    }
}
