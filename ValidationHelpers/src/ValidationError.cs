/*
 * Defines the basic serializable error record: a severity level plus a description, which ToString
 * returns unchanged.
 */
using System;

namespace ValidationHelpers
{
    [Serializable]
    public class ValidationError
    {
        public ValidationError(ErrorLevel level, string description) {
            this.Level = level;
            this.Description = description;
        }

        public ErrorLevel Level { get; set; }
        public string Description { get; set; }
        public override string ToString()
        {
            return Description;
        }
    }

    public enum ErrorLevel
    {
        Low,Medium,Hight,
        CannotSave,
        /// <summary>
        /// The aliases reuse the values of Low, Medium and Hight, so Warning equals Medium and
        /// CannotSave stays the highest level.
        /// </summary>
        Recomendation = Low,
        Warning = Medium,
        Required = Hight
    }
}
