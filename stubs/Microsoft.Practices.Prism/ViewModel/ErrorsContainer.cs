// Stand-in for Prism 4's ErrorsContainer<T>, written from this repository's callers:
// keeps the validation errors of each property and reports each change of them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Microsoft.Practices.Prism.ViewModel
{
    public class ErrorsContainer<T>
    {
        private readonly Action<string> _raiseErrorsChanged;
        private readonly Dictionary<string, List<T>> _errors = new Dictionary<string, List<T>>();

        public ErrorsContainer(Action<string> raiseErrorsChanged)
        {
            // This stub accepts a null callback, which fails only at the first change, unlike
            // Prism, whose constructor throws ArgumentNullException.
            _raiseErrorsChanged = raiseErrorsChanged;
        }

        public bool HasErrors
        {
            get { return _errors.Count != 0; }
        }

        public IEnumerable<T> GetErrors(string propertyName)
        {
            List<T> errors;
            return _errors.TryGetValue(propertyName ?? string.Empty, out errors) ? errors : Enumerable.Empty<T>();
        }

        public void ClearErrors<TProperty>(Expression<Func<TProperty>> propertyExpression)
        {
            SetErrors(propertyExpression, null);
        }

        public void SetErrors<TProperty>(Expression<Func<TProperty>> propertyExpression, IEnumerable<T> propertyErrors)
        {
            var propertyName = PropertySupport.ExtractPropertyName(propertyExpression);
            var errors = propertyErrors == null ? new List<T>() : propertyErrors.ToList();

            if (errors.Count == 0)
            {
                if (!_errors.Remove(propertyName))
                    return;
            }
            else
            {
                _errors[propertyName] = errors;
            }

            _raiseErrorsChanged(propertyName);
        }
    }
}
