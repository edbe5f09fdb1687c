/*
 * Watches dotted property paths such as "A.B.C" below a source object and calls back when any
 * property along the path changes. DeepPropertyObserver keeps one DeepPropertyObserverItem per
 * path string. Each item chains a PropertyObserver on every INotifyPropertyChanged object along
 * the path, and when a link changes it tears down the observers below it and rebuilds them on the
 * new values. Paths can be given as strings or built from member-access expressions, and both
 * classes hold the root source weakly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Linq;
using ALMETO.Core;
using ObjectExtensions;

namespace Almeto.Mvvm
{
    public class DeepPropertyObserver
    {
        #region Variables

        private WeakReference _propertySourceRef;
        private Dictionary<string, DeepPropertyObserverItem> _items = new Dictionary<string, DeepPropertyObserverItem>();

        #endregion

        #region Constructors

        public DeepPropertyObserver(INotifyPropertyChanged propertySource)
        {
            _propertySourceRef = new WeakReference(propertySource);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Throws when the path is already watched unless overwriteIfExists is true; in that case
        /// the old item's handlers are cleared before it is replaced. If the root source has been
        /// collected, the item is created with null and watches nothing.
        /// </summary>
        public void AddListener(string propertyPath, Action<object, object, string> action, bool overwriteIfExists = false)
        {
            if (_items.ContainsKey(propertyPath) && !overwriteIfExists)
            {
                throw new Exception("Already exists an listener to this property.");
            }

            RemoveListener(propertyPath);
            _items[propertyPath] = new DeepPropertyObserverItem(GetPropertySource(), propertyPath.Split('.'), action);
        }

        public void AddListener<TPropertySource, TPropertyType>(Expression<Func<TPropertySource, TPropertyType>> expression, Action<object, object, string> action, bool overwriteIfExists = false)
        {
            var path = GetPropertyPath(expression);
            AddListener(path, action, overwriteIfExists);
        }

        public void AddListener(MemberExpression expression, Action<object, object, string> action, bool overwriteIfExists = false)
        {
            var path = GetPropertyPath(expression);
            AddListener(path, action, overwriteIfExists);
        }



        protected void RemoveListener(string propertyPath)
        {
            DeepPropertyObserverItem item;
            if (_items.TryGetValue(propertyPath, out item))
            {
                item.ClearHandlers();
            }

            _items.Remove(propertyPath);
        }

        public void ClearHandlers()
        {
            foreach (var item in _items)
            {
                item.Value.ClearHandlers();
            }

            _items.Clear();
        }

        protected INotifyPropertyChanged GetPropertySource()
        {
            try
            {
                return (INotifyPropertyChanged) _propertySourceRef.Target;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null when the lambda body is not a member access, for example x =&gt;
        /// x.Method().
        /// </summary>
        protected static string GetPropertyPath<TPropertySource, TPropertyType>(Expression<Func<TPropertySource, TPropertyType>> expression)
        {
            var memberExpression = expression.Body as MemberExpression;
            if (memberExpression != null)
            {
                return GetPropertyPath(memberExpression);
            }

            return null;
        }

        /// <summary>
        /// Walks the member chain from the last member back to the root and joins the names with
        /// dots, so x =&gt; x.A.B gives "A.B". A conversion such as ((T)x.A).B, or a method call on
        /// a member such as x.A.M().B, is stepped through to its inner member, giving "A.B" without
        /// the method name. The walk ends at anything else, such as the lambda parameter.
        /// </summary>
        private static string GetPropertyPath(MemberExpression memberExpression)
        {
            if (memberExpression == null)
            {
                return null;
            }

            var name = memberExpression.Member.Name;

            var parent = memberExpression.Expression as MemberExpression;
            if (parent == null)
            {
                var parentUnaryExpression = memberExpression.Expression as UnaryExpression;
                if (parentUnaryExpression != null)
                {
                    parent = parentUnaryExpression.Operand as MemberExpression;
                }
                else
                {
                    var parentMethodExpression = memberExpression.Expression as MethodCallExpression;
                    if (parentMethodExpression != null)
                    {
                        parent = parentMethodExpression.Object as MemberExpression;
                    }
                }
            }
            
            if (parent != null)
            {
                name = GetPropertyPath(parent) + "." + name;
            }

            return name;
        }


        #endregion

    }

    public class DeepPropertyObserverItem
    {
        #region Variables

        private WeakReference _propertySource;
        private string[] _path;
        private Action<object, object, string> _action;

        /// <summary>
        /// Keyed by path segment index; a level whose object was null or not observable has no
        /// entry.
        /// </summary>
        private Dictionary<int, PropertyObserver> _propertyObservers;

        #endregion

        #region Constructors

        public DeepPropertyObserverItem(object propertySource, string[] path, Action<object, object, string> action)
        {
            _propertySource = new WeakReference(propertySource);
            _path = path;
            _action = action;

            var count = _path.Length;

            _propertyObservers = new Dictionary<int, PropertyObserver>(count);
            AddListeners(propertySource, 0, count);
        }

        #endregion

        /// <summary>
        /// Walks down the path from start. For each level that implements INotifyPropertyChanged it
        /// registers a handler for segment i, then steps to that property's value. For "A.B.C" from
        /// the root, observers go on root for A, on root.A for B and on root.A.B for C, and the
        /// walk stops early at the first null value.
        /// </summary>
        private void AddListeners(object source, int start, int count)
        {
            for (int i = start; (source != null) && i < count; i++)
            {
                var observable = source as INotifyPropertyChanged;

                if (observable != null)
                {
                    var observer = new PropertyObserver(observable);
                    // Copied so each handler captures its own level rather than the shared loop
                    // variable.
                    var index = i;
                    observer.RegisterHandler(_path[i], n => OnPropertyChanged(n, index, count));
                    _propertyObservers[i] = observer;
                }

                source = source.GetPropertyValueOrDefault<object>(_path[i]);
            }
        }

        private void RemoveListeners(int start, int count)
        {
            for (int i = start; i < count; i++)
            {
                PropertyObserver observer;
                if (_propertyObservers.TryGetValue(i, out observer))
                {
                    observer.ClearHandlers();
                }

                _propertyObservers.Remove(i);
            }
        }

        #region OnPropertyChanged

        /// <summary>
        /// Runs when segment start changes on sender. For path "A.B.C", a change of B on root.A
        /// (start 1) removes the observer at level 2, reads the new root.A.B and re-attaches C on
        /// it, then calls the action with the root, sender and the remaining path "B.C".
        /// </summary>
        private void OnPropertyChanged(object sender, int start, int count)
        {
            var index = start + 1;
            RemoveListeners(index, count);
            var newSource = sender.GetPropertyValueOrDefault<object>(_path[start]);
            AddListeners(newSource, index, count);

            _action(_propertySource.Target, sender, string.Join(".", _path, start, count - start));
        } 

        #endregion

        public void ClearHandlers()
        {
            foreach (var item in _propertyObservers)
            {
                item.Value.ClearHandlers();
            }

            _propertyObservers.Clear();
        }
    }
}
