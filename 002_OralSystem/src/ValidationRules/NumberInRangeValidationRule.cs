/*
 * Accepts text that parses as a number within MinNumber and MaxNumber, with both bounds included.
 */
using System.Windows.Controls;
using System.Globalization;

namespace OralSystem.ValidationRules
{
    public class NumberInRangeValidationRule : ValidationRule
    {
        /// <summary>
        /// Both bounds default to 0, so unless they are set, only 0 passes.
        /// </summary>
        private double minNumber;
        private double maxNumber;

        public double MinNumber
        {
            get { return this.minNumber; }
            set { this.minNumber = value; }
        }

        public double MaxNumber
        {
            get { return this.maxNumber; }
            set { this.maxNumber = value; }
        }

        public override ValidationResult Validate(object value, 
            CultureInfo cultureInfo)
        {
            double number;

            // Parsing uses the current culture, not cultureInfo, and null parses as not a number.
            // Example with bounds 1 and 100: "100" passes, "150" fails the range check and "abc"
            // fails parsing.
            if (!double.TryParse((string)value, out number))
            {
                return new ValidationResult(false, "非数值.");
            }

            if (number < this.minNumber || number > this.maxNumber)
            {
                string message =
                    string.Format("数值必须在 {0} 和 {1}之间.", this.minNumber, this.maxNumber);
                return new ValidationResult(false, message);
            }

            return new ValidationResult(true, null);
        }
    }
}
