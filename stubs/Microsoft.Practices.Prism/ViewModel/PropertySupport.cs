// Stand-in for Prism 4's PropertySupport, written from this repository's callers.
using System;
using System.Linq.Expressions;

namespace Microsoft.Practices.Prism.ViewModel
{
    public static class PropertySupport
    {
        // The name of the property that the expression reads, as in () => Property.
        public static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            return ((MemberExpression)propertyExpression.Body).Member.Name;
        }
    }
}
