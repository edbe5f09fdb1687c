/*
 * Receives PropertyChanged events through WPF's PropertyChangedEventManager while holding the
 * source only through a WeakReference, so the observer does not keep the source alive.
 * ReceiveWeakEvent sends a named change to OnPropertyChanged and a null or empty name to
 * OnAllPropertiesChanged. Once the source is collected, AddListener and RemoveListener do nothing.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace ALMETO.Core {
	public abstract class PropertyObserverBase : IWeakEventListener {
		// a weak reference to any source that supports INotifyPropertyChanged
		private WeakReference _propertySourceRef;
		protected abstract bool OnPropertyChanged(string propertyName);
		protected abstract bool OnAllPropertiesChanged();
		public abstract void ClearHandlers();

		public PropertyObserverBase(INotifyPropertyChanged propertySource) {
			_propertySourceRef = new WeakReference(propertySource);
		}

		protected void AddListener(string propertyName) {
			var propertySource = GetPropertySource();
			if (propertySource != null) {
				PropertyChangedEventManager.AddListener(propertySource, this, propertyName);
			}
		}

		protected void RemoveListener(string propertyName) {
			var propertySource = GetPropertySource();
			if (propertySource != null) {
				PropertyChangedEventManager.RemoveListener(propertySource, this, propertyName);
			}
		}

		/// <summary>
		/// Target is null after collection, and casting null yields null. Any exception while
		/// reading it is also mapped to null.
		/// </summary>
		protected INotifyPropertyChanged GetPropertySource() {
			try {
				return (INotifyPropertyChanged) _propertySourceRef.Target;
			}
			catch {
				return null;
			}
		}

		#region IWeakEventListener Members
		public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e) {
			// Returning false for any other manager tells the weak event system that this listener
			// did not handle the event.
			if (managerType == typeof (PropertyChangedEventManager)) {
				var propertyName = ((PropertyChangedEventArgs) e).PropertyName;
				if (string.IsNullOrEmpty(propertyName)) {
					//If propertyName is null of empty than all properties changed (mass changed)
					return OnAllPropertiesChanged();
				}

				return OnPropertyChanged(propertyName);
			}
			else {
				return false;
			}
		}
		#endregion
	}
}
