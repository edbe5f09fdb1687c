/*
 * Static checks whose results set HasErrors when a value is out of range, not among the choices,
 * or not a defined enum member.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValidationHelpers
{
    public static class ValidationFunctions
    {
        public static RangeValidationResult RangeValidation<T>(T value,T minimum , T maximum) where T:IComparable<T> {
            // Both bounds are inclusive, so 5 in [1,5] passes; minimum is tested first, so when
            // minimum exceeds maximum a low value reports BelowRange.
            if(value.CompareTo(minimum)<0) {
                return new RangeValidationResult(true,RangeValidationErrorKind.BelowRange);
            }
            else if (value.CompareTo(maximum) > 0) {
                return new RangeValidationResult(true, RangeValidationErrorKind.AboveRange); 
            }
            return new RangeValidationResult(false, RangeValidationErrorKind.NoError);
        }
        public static ValidationResult ChoiceValidation<T>(T value,IEnumerable<T> choices) where T:IEquatable<T> {
            // Any stops at the first match; an empty choices list always fails.
            return new ValidationResult(!choices.Any(n => n.Equals(value)));
        }
        public static ValidationResult EnumValidation<TEnum>(object value) {
            // Enum.IsDefined throws ArgumentException unless TEnum is an enum and value is a
            // string, a TEnum, or of its underlying type.
            return new ValidationResult(!Enum.IsDefined(typeof(TEnum),value));
        }
    }
}
