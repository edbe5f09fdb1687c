/*
 * Checks ValidationFunctions' range, choice and enum validators by whether each result reports
 * errors and, for ranges, which side failed. It also checks the choice error built from an enum
 * value.
 */
using System;
using ValidationHelpers;
using Xunit;

namespace Tests
{
    public class ValidationHelpersTests
    {
        [Fact]
        public void RangeValidation_below_inside_and_above()
        {
            var below = ValidationFunctions.RangeValidation(-1, 0, 10);
            // 10 equals the upper bound and passes, so the upper limit is inclusive.
            var inside = ValidationFunctions.RangeValidation(10, 0, 10);
            var above = ValidationFunctions.RangeValidation(11, 0, 10);

            Assert.True(below.HasErrors);
            Assert.Equal(RangeValidationErrorKind.BelowRange, below.RangeError);
            Assert.False(inside.HasErrors);
            Assert.Equal(RangeValidationErrorKind.NoError, inside.RangeError);
            Assert.True(above.HasErrors);
            Assert.Equal(RangeValidationErrorKind.AboveRange, above.RangeError);
        }

        [Fact]
        public void ChoiceValidation_accepts_only_a_choice()
        {
            Assert.False(ValidationFunctions.ChoiceValidation("b", new[] { "a", "b" }).HasErrors);
            Assert.True(ValidationFunctions.ChoiceValidation("c", new[] { "a", "b" }).HasErrors);
        }

        [Fact]
        public void EnumValidation_accepts_only_defined_values()
        {
            Assert.False(ValidationFunctions.EnumValidation<DayOfWeek>(DayOfWeek.Friday).HasErrors);
            // 9 is outside DayOfWeek's defined values 0–6.
            Assert.True(ValidationFunctions.EnumValidation<DayOfWeek>((DayOfWeek)9).HasErrors);
        }

        [Fact]
        public void ChoiceValidationError_from_enum_offers_every_value()
        {
            var error = ChoiceValidationError.CreateFromEnum(ErrorLevel.Medium, "dia", DayOfWeek.Monday);

            Assert.Equal(DayOfWeek.Monday, error.Value);
            // Options must equal every DayOfWeek value in declaration order.
            Assert.Equal(Enum.GetValues(typeof(DayOfWeek)), error.Options);
            // ToString returns the name given to the error, "dia".
            Assert.Equal("dia", error.ToString());
        }
    }
}
