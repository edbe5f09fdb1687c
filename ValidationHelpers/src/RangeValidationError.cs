/*
 * A validation error that also keeps the allowed minimum and maximum, the default and the value
 * found, each as an untyped object, next to the level and description kept by its base.
 */
namespace ValidationHelpers
{
    public class RangeValidationError : ValidationError
    {
        public RangeValidationError(ErrorLevel level, string description, object minimum, object maximum, object def, object value) : base(level, description)
        {
            Minimum = minimum;
            Maximum = maximum;
            Default = def;
            Value = value;
        }

        public object Minimum { get; private set; }
        public object Maximum { get; private set; }
        public object Default { get; private set; }
        public object Value { get; private set; }
    }
}
