/*
 * Maps property names of one weakly held source to handlers. RegisterHandler adds a weak listener
 * through the base class only the first time a name is registered; later calls replace the
 * handler. RemoveHandler drops both the handler and the listener. When the base class receives an
 * event, it calls OnPropertyChanged for a named change or OnAllPropertiesChanged for a mass
 * change. Each handler is passed the source, or default if the source has been collected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace ALMETO.Core {
	public class PropertyObserver<TPropertySource> : PropertyObserverBase where TPropertySource : INotifyPropertyChanged {
		/// <summary>
		/// Holds at most one handler per property name; registering a name again overwrites the
		/// earlier handler.
		/// </summary>
		private IDictionary<string, Action<TPropertySource>> _propertyToHandlerMap;

		// 'propertySource' is the object whose changes will be observed with this class.
		public PropertyObserver(TPropertySource propertySource) : base(propertySource) {
			_propertyToHandlerMap = new Dictionary<string, Action<TPropertySource>>();
		}

		public PropertyObserver<TPropertySource> RegisterHandler(string propertyName, Action<TPropertySource> handler) {
			if (propertyName == null)
				throw new ArgumentNullException("propertyName");

			if (handler == null)
				throw new ArgumentNullException("handler");

			// Ensures each name gets a single listener subscription, however many times it is
			// registered.
			if (!_propertyToHandlerMap.ContainsKey(propertyName)) {
				AddListener(propertyName);
			}

			// The registration methods return this, so calls can be chained.
			_propertyToHandlerMap[propertyName] = handler;

			return this;
		}

		public PropertyObserver<TPropertySource> RegisterHandler(Expression<Func<TPropertySource, object>> expression, Action<TPropertySource> handler) {
			if (expression == null)
				throw new ArgumentNullException("expression");

			string propertyName = GetPropertyName(expression);
			return RegisterHandler(propertyName, handler);
		}

		public PropertyObserver<TPropertySource> RemoveHandler(string propertyName) {
			if (propertyName == null)
				throw new ArgumentNullException("propertyName");

			_propertyToHandlerMap.Remove(propertyName);
			RemoveListener(propertyName);

			return this;
		}

		public PropertyObserver<TPropertySource> RemoveHandler(Expression<Func<TPropertySource, object>> expression) {
			if (expression == null)
				throw new ArgumentNullException("expression");

			string propertyName = GetPropertyName(expression);
			return RemoveHandler(propertyName);
		}

		public override void ClearHandlers() {
			//To avoid InvalidOperationException "Collection was modified"
			foreach (var propertyName in _propertyToHandlerMap.Keys.ToArray()) {
				RemoveHandler(propertyName);
			}
		}

		/// <summary>
		/// Handles both x =&gt; x.Prop and value-type properties, where the body is wrapped in a
		/// Convert UnaryExpression for boxing to object. It returns null for any other shape, which
		/// makes RegisterHandler or RemoveHandler throw ArgumentNullException.
		/// </summary>
		protected string GetPropertyName(Expression<Func<TPropertySource, object>> expression) {
			LambdaExpression lambda = expression;

			MemberExpression memberExpression;

			if (lambda.Body is UnaryExpression) {
				var unaryExpression = lambda.Body as UnaryExpression;
				memberExpression = unaryExpression.Operand as MemberExpression;
			}
			else {
				memberExpression = lambda.Body as MemberExpression;
			}

			if (memberExpression != null) {
				var propertyInfo = (memberExpression.Member as System.Reflection.PropertyInfo);
				return propertyInfo.Name;
			}

			return null;
		}

		/// <summary>
		/// Hides the base method to return the typed source, or default once the weak reference no
		/// longer holds the object.
		/// </summary>
		protected new TPropertySource GetPropertySource() {
			object propertySource = base.GetPropertySource();
			return (propertySource != null ? (TPropertySource) propertySource : default(TPropertySource));
		}

		/// <summary>
		/// Returns true only when a handler exists for the name; otherwise the event is reported as
		/// not handled.
		/// </summary>
		protected override bool OnPropertyChanged(string propertyName) {
			Action<TPropertySource> handler;
			if (_propertyToHandlerMap.TryGetValue(propertyName, out handler)) {
				handler(GetPropertySource());
				return true;
			}

			return false;
		}

		/// <summary>
		/// Runs every registered handler with the same source instance and returns true even when
		/// no handlers exist.
		/// </summary>
		protected override bool OnAllPropertiesChanged() {
			TPropertySource obj = GetPropertySource();
			foreach (var entry in _propertyToHandlerMap.Values) {
				entry(obj);
			}

			return true;
		}
	}

	// Observes any INotifyPropertyChanged source; the handlers receive the source itself.
	public class PropertyObserver : PropertyObserver<INotifyPropertyChanged> {
		public PropertyObserver(INotifyPropertyChanged propertySource) : base(propertySource) {
		}
	}
}
