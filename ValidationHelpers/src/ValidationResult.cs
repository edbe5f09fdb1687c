/*
 * Base result holding only whether validation failed; subclasses add detail.
 */
namespace ValidationHelpers {
    public class ValidationResult {
        public ValidationResult(bool hasErrors) { HasErrors = hasErrors; }
        public bool HasErrors { get; set; }
    }
}
