/*
 * Pairs a raw Value with the visual state it selects.
 */
namespace MVVMHelpers.Behaviors
{
    public class ValueToStateItem
    {
        public object Value { get; set; }
        public string StateName { get; set; }
    }
}
