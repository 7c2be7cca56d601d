/*
 * WPF validation rule that accepts only non-blank input that parses as a long after trimming.
 */
using System;
using System.Windows.Controls;

namespace OralSystem.ValidationRules
{
    public class NumberValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // Null, empty or whitespace-only values fail with 值不可为空 before any parsing.
            if (value != null && !string.IsNullOrEmpty(value.ToString().Trim()))
            {
                try
                {
                    // " 42 " passes, while "4.2", "abc" or a number beyond long's range throws and
                    // fails with 必须为数值. Parsing uses the current culture, not the cultureInfo
                    // argument.
                    long.Parse(value.ToString().Trim());
                }
                catch (Exception)
                {
                    return new ValidationResult(false, "必须为数值");
                }

                return new ValidationResult(true, null);
            }
            else
            {
                return new System.Windows.Controls.ValidationResult(false, "值不可为空");
            }
        }
    }
}
