/*
 * Builds a collection-view filter handler from IFilter objects written as child elements; it
 * accepts an item only when every filter returns true.
 */
namespace MVVMHelpers.XamlMarkupExtensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Data;
    using System.Windows.Markup;

    [ContentProperty("Filters")]
    public class FilterExtension : MarkupExtension
    {
        public FilterExtension()
        {
            Filters = new List<IFilter>();
        }

        public List<IFilter> Filters { get; private set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new FilterEventHandler((s, e) =>
            {
                // Any stops at the first false, so later filters are not called for a rejected
                // item; an empty list accepts everything.
                if (Filters.Select(filter => filter.Filter(e.Item)).Any(res => !res))
                {
                    e.Accepted = false;
                    return;
                }
                else
                {
                    e.Accepted = true;
                    return;
                }
            });
        }
    }
}
