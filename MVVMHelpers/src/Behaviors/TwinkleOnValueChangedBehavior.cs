/*
 * Plays a scale-up-and-back animation on the attached element whenever a watched property path
 * changes on a source object. OnAttached inserts a ScaleTransform into the element's
 * LayoutTransform, builds the observer and then the storyboard. The observer watches
 * PropertySource, or the element's DataContext when PropertySource is not an
 * INotifyPropertyChanged. It is rebuilt when the source or the path changes, and also when the
 * DataContext changes if no explicit source is set. Change notifications are queued on the
 * element's dispatcher to start the storyboard.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Almeto.Mvvm;

namespace MVVMHelpers.Behaviors
{
	public class TwinkleOnValueChangedBehavior : Behavior<FrameworkElement>
	{
		public static readonly DependencyProperty PropertySourceProperty =
			DependencyProperty.Register("PropertySource", typeof(object), typeof(TwinkleOnValueChangedBehavior),
				new PropertyMetadata(null, OnPropertySourceChanged));

		public static readonly DependencyProperty PropertyPathProperty =
			DependencyProperty.Register("PropertyPath", typeof(string), typeof(TwinkleOnValueChangedBehavior),
				new PropertyMetadata(null, OnPropertyPathChanged));


		public static readonly DependencyProperty DurationProperty =
			DependencyProperty.Register("Duration", typeof(TimeSpan), typeof(TwinkleOnValueChangedBehavior),
				new PropertyMetadata(TimeSpan.FromSeconds(1)));

		public static readonly DependencyProperty ScaleProperty =
			DependencyProperty.Register("Scale", typeof(double), typeof(TwinkleOnValueChangedBehavior),
				new PropertyMetadata(2.0));

		private DeepPropertyObserver _observer;

		private ScaleTransform _scaleTransform;

		private Storyboard _storyboard;

		protected override void OnAttached()
		{
			base.OnAttached();
			_scaleTransform = new ScaleTransform(1, 1, 0.5, 0.5);
			// An existing non-identity transform is kept and combined with the scale in a
			// TransformGroup, so the element's own layout transform still applies before the
			// twinkle scaling.
			if (AssociatedObject.LayoutTransform == null ||
				AssociatedObject.LayoutTransform == Transform.Identity)
				AssociatedObject.LayoutTransform = _scaleTransform;
			else
			{
				var tg = new TransformGroup();
				tg.Children.Add(AssociatedObject.LayoutTransform);
				tg.Children.Add(_scaleTransform);
				AssociatedObject.LayoutTransform = tg;
			}
			UpdateObserver();
			// Must follow the creation of _scaleTransform, because both animations target that
			// transform directly.
			CreateStoryboard();
			AssociatedObject.DataContextChanged += OnAssociatedObjectDataContextChanged;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			// Clearing the handlers stops the watched source from calling back into a detached
			// behavior.
			if (_observer != null)
				_observer.ClearHandlers();
			_observer = null;
			AssociatedObject.DataContextChanged -= OnAssociatedObjectDataContextChanged;
		}

		private static void OnPropertySourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var behavior = (TwinkleOnValueChangedBehavior) d;
			behavior.UpdateObserver();
		}

		public object PropertySource
		{
			get { return GetValue(PropertySourceProperty); }
			set { SetValue(PropertySourceProperty, value); }
		}

		private static void OnPropertyPathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var behavior = (TwinkleOnValueChangedBehavior) d;
			behavior.UpdateObserver();
		}

		public string PropertyPath
		{
			get { return (string)GetValue(PropertyPathProperty); }
			set { SetValue(PropertyPathProperty, value); }
		}

		public TimeSpan Duration
		{
			get { return (TimeSpan)GetValue(DurationProperty); }
			set { SetValue(DurationProperty, value); }
		}

		public double Scale
		{
			get { return (double)GetValue(ScaleProperty); }
			set { SetValue(ScaleProperty, value); }
		}

		private void UpdateObserver()
		{
			// Handlers of the previous observer are cleared first, so an old source or path no
			// longer starts the animation.
			if (_observer != null)
				_observer.ClearHandlers();
			var propertySource = PropertySource as INotifyPropertyChanged;
			// The DataContext fallback is only possible while attached. The PropertySource and
			// PropertyPath callbacks can run before OnAttached, when AssociatedObject is still
			// null.
			if (propertySource == null && AssociatedObject != null)
				propertySource = AssociatedObject.DataContext as INotifyPropertyChanged;
			// When neither candidate is observable, _observer keeps the previous instance with its
			// handlers already cleared, so nothing animates.
			if (propertySource == null)
				return;
			_observer = new DeepPropertyObserver(propertySource);
			_observer.AddListener(PropertyPath, OnSourcePropertyChanged, false);
		}

		private void OnSourcePropertyChanged(object source, object sender, string path)
		{
			// Begin is queued at Background priority on the element's dispatcher. A notification
			// raised on another thread therefore still starts the storyboard on the UI thread,
			// after higher-priority pending work.
			AssociatedObject.Dispatcher.InvokeAsync(()=>
			{
				_storyboard.Begin();
			}, System.Windows.Threading.DispatcherPriority.Background);
		}

		private void OnAssociatedObjectDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// An explicit PropertySource takes precedence, so DataContext changes only matter
			// while none is set.
			if (PropertySource == null)
				UpdateObserver();
		}
		
		private void CreateStoryboard()
		{
			var animationX = new DoubleAnimation
			{
				From = 1,
				Duration = TimeSpan.FromSeconds(1),
				To = 2
			};
			SetTimelineBindings(animationX);
			Storyboard.SetTarget(animationX, _scaleTransform);
			Storyboard.SetTargetProperty(animationX, new PropertyPath(ScaleTransform.ScaleXProperty));

			var animationY = new DoubleAnimation
			{
				From = 1,
				Duration = TimeSpan.FromSeconds(1),
				To = 2
			};
			SetTimelineBindings(animationY);
			Storyboard.SetTarget(animationY, _scaleTransform);
			Storyboard.SetTargetProperty(animationY, new PropertyPath(ScaleTransform.ScaleYProperty));
			
			// AutoReverse makes each run grow from 1 to 2 and shrink back again. With the 1-second
			// animations, one twinkle lasts about 2 seconds and ends at normal size.
			_storyboard = new Storyboard { AutoReverse = true };
			_storyboard.Children.Add(animationX);
			_storyboard.Children.Add(animationY);
		}

		private void SetTimelineBindings(Timeline timeline)
		{
		}
	}
}
