/*
 * Declares a predicate that decides whether a given item passes a filter.
 */
namespace MVVMHelpers.XamlMarkupExtensions
{
	public interface IFilter
	{
		bool Filter(object item);
	}
}
