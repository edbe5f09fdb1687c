using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace Almeto.Mvvm
{
    /// <summary>
    /// Keeps a target property equal to the value of a source expression. The properties read along the
    /// source's paths and along the path to the target's object, starting at the owner, are observed; each
    /// change of one of them writes the source's value to the target again.
    /// </summary>
    public class PropertyBridge
    {
        private readonly object _owner;
        private readonly DeepPropertyObserver _observer;
        private readonly Action _update;

        internal PropertyBridge(INotifyPropertyChanged owner, MemberExpression target, Expression source, bool updateNow)
        {
            _owner = owner;
            var getSource = Compile(source);
            var getTargetObject = Compile(target.Expression);
            var property = (PropertyInfo)target.Member;
            _update = () => property.SetValue(getTargetObject(), getSource(), null);

            _observer = new DeepPropertyObserver(owner);
            Observe(target.Expression);
            Observe(source);
            if (updateNow)
                _update();
        }

        private static Func<object> Compile(Expression expression)
        {
            return Expression.Lambda<Func<object>>(Expression.Convert(expression, typeof(object))).Compile();
        }

        // Observes each path that starts at the owner, as in () => Owner.A.B, found in the expression.
        private void Observe(Expression expression)
        {
            var member = expression as MemberExpression;
            if (member != null)
            {
                Expression root = member;
                while (root is MemberExpression)
                    root = ((MemberExpression)root).Expression;

                if ((root as ConstantExpression)?.Value == _owner)
                {
                    _observer.AddListener(member, (source, sender, path) => _update(), true);
                    return;
                }

                Observe(member.Expression);
            }
            else if (expression is UnaryExpression)
                Observe(((UnaryExpression)expression).Operand);
            else if (expression is BinaryExpression)
            {
                Observe(((BinaryExpression)expression).Left);
                Observe(((BinaryExpression)expression).Right);
            }
        }
    }

    public static class PropertyBridgeFactory
    {
        /// <summary>
        /// Creates a <see cref="PropertyBridge"/> from the owner's <paramref name="source"/> to its <paramref name="target"/>,
        /// as in CreatePropertyBridge(this, () => A.Target, () => B.Source == Value, true).
        /// </summary>
        /// <param name="updateNow">Whether the target takes the source's value at once, not only at the next change</param>
        public static PropertyBridge CreatePropertyBridge<T>(INotifyPropertyChanged owner, Expression<Func<T>> target, Expression<Func<T>> source, bool updateNow)
        {
            return new PropertyBridge(owner, (MemberExpression)target.Body, source.Body, updateNow);
        }
    }
}
