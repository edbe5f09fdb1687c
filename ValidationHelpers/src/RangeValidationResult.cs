/*
 * Pairs the pass/fail flag of ValidationResult with which side of a range the value fell on;
 * NoError goes with a passing result.
 */
namespace ValidationHelpers {
    public class RangeValidationResult : ValidationResult {
        public RangeValidationResult(bool hasError,RangeValidationErrorKind rangeError) : base(hasError) {
            RangeError = rangeError;
        }
        public RangeValidationErrorKind RangeError { get; set; }
    }



    // Must be public NOT internal
    public enum RangeValidationErrorKind {
        AboveRange,
        BelowRange,
        NoError
    }



}
