/*
 * Shows the wait cursor on the associated element while its dispatcher has a backlog of queued
 * operations. Three hook handlers keep a running count of operations posted minus those completed
 * or aborted. On each tick, a Send-priority timer compares that count with BusyThreshold. Below
 * the threshold the cursor is cleared and the next check waits BusyCheckInterval; at or above it
 * the wait cursor is shown and the next check waits IdleCheckInterval. The hooks and timer are set
 * up on attach and released on detach.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Threading;

namespace MVVMHelpers.Behaviors
{
    public class DispatcherBusyCursor : Behavior<FrameworkElement>
    {
        #region statica properties

        public static readonly DependencyProperty BusyCheckIntervalProperty =
            DependencyProperty.Register("BusyCheckInterval", typeof(TimeSpan), typeof(DispatcherBusyCursor),
                                        new PropertyMetadata(TimeSpan.FromSeconds(1)));

        public static readonly DependencyProperty IdleCheckIntervalProperty =
             DependencyProperty.Register("IdleCheckInterval", typeof(TimeSpan), typeof(DispatcherBusyCursor),
                                        new PropertyMetadata(TimeSpan.FromMilliseconds(100)));

        public static readonly DependencyProperty BusyThresholdProperty =
            DependencyProperty.Register("BusyThreshold", typeof(int), typeof(DispatcherBusyCursor),
                                        new PropertyMetadata(5));

        #endregion statica properties

        #region fält
        private DispatcherTimer _timer;
        /// <summary>
        /// Pending-operation count; it is changed only through Interlocked, so no update is lost if
        /// hook events run on more than one thread.
        /// </summary>
        private int _queueLength;
        #endregion fält

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.Dispatcher.Hooks.OperationPosted += Hooks_OperationPosted;
            AssociatedObject.Dispatcher.Hooks.OperationCompleted += Hooks_OperationCompleted;
            AssociatedObject.Dispatcher.Hooks.OperationAborted += Hooks_OperationAborted;

            // The first interval is BusyCheckInterval as it stands at attach time; later changes
            // to the property take effect only when a tick copies it into the timer again.
            _timer = new DispatcherTimer(DispatcherPriority.Send)
            {
                Interval = BusyCheckInterval,
                IsEnabled = true
            };
            _timer.Tick += OnTimerTick;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.Dispatcher.Hooks.OperationPosted -= Hooks_OperationPosted;
            AssociatedObject.Dispatcher.Hooks.OperationCompleted -= Hooks_OperationCompleted;
            AssociatedObject.Dispatcher.Hooks.OperationAborted -= Hooks_OperationAborted;

            _timer.Tick -= OnTimerTick;
            _timer.Stop();
            _timer = null;
        }

        #region properties

        public TimeSpan BusyCheckInterval
        {
            get { return (TimeSpan)GetValue(BusyCheckIntervalProperty); }
            set { SetValue(BusyCheckIntervalProperty, value); }
        }

        public TimeSpan IdleCheckInterval
        {
            get { return (TimeSpan)GetValue(IdleCheckIntervalProperty); }
            set { SetValue(IdleCheckIntervalProperty, value); }
        }

        public int BusyThreshold
        {
            get { return (int)GetValue(BusyThresholdProperty); }
            set { SetValue(BusyThresholdProperty, value); }
        }

        #endregion properties

        #region händerlser

        private void Hooks_OperationPosted(object sender, DispatcherHookEventArgs e)
        {
            Interlocked.Increment(ref _queueLength);
        }

        private void Hooks_OperationCompleted(object sender, DispatcherHookEventArgs e)
        {
            Interlocked.Decrement(ref _queueLength);
        }

        private void Hooks_OperationAborted(object sender, DispatcherHookEventArgs e)
        {
            Interlocked.Decrement(ref _queueLength);
        }

        /// <summary>
        /// Operations posted before the hooks were attached can still complete afterwards and
        /// decrement the count, which is why a negative value is reset to zero here.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            // sanity check
            if (_queueLength < 0)
                _queueLength = 0;

            // With the default threshold of 5, a count of 7 shows the wait cursor and rechecks
            // after 100 ms, while a count of 2 clears it and rechecks after 1 s. A null Cursor
            // lets the element fall back to its inherited cursor.
            if (_queueLength < BusyThreshold)
            {
                AssociatedObject.Cursor = null;
                _timer.Interval = BusyCheckInterval;
            }
            else
            {
                AssociatedObject.Cursor = Cursors.Wait;
                _timer.Interval = IdleCheckInterval;
            }
        }

        #endregion händerlser
    }
}
