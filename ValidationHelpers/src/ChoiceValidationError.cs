/*
 * Extends ValidationError with the rejected value and the set of allowed options, so a report can
 * show what would have been accepted.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ValidationHelpers
{
    public class ChoiceValidationError:ValidationError
    {


        public ChoiceValidationError(ErrorLevel level, string description,object value,IEnumerable options) : base(level, description)
        {
            Value = value;
            Options = options;
        }

        public object Value { get; private set; }
        public IEnumerable Options { get; private set; }

        public static ChoiceValidationError CreateFromEnum<TEnum>(ErrorLevel level,string description, TEnum value)
        {
            // Enum.GetValues supplies every declared value of TEnum as the options, sorted by
            // underlying value.
            return new ChoiceValidationError(level, description, value, Enum.GetValues(typeof(TEnum)));
        }
    }
}
