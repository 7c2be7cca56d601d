/*
 * Accepts blank input or exactly 11 digits after trimming; anything else fails with the
 * invalid-phone message.
 */
using System;
using System.Windows.Controls;
using System.Globalization;
using System.Text.RegularExpressions;

namespace OralSystem.ValidationRules
{
    public class PhoneValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Blank input passes here, so a required field needs another check; ten digits fail,
            // while eleven digits with surrounding spaces pass.
            if (value != null && !string.IsNullOrEmpty(value.ToString().Trim()))
            {
                Regex phoneFormatRegex = new Regex(@"^[0-9]{11}$");
                bool isMatch = phoneFormatRegex.IsMatch(value.ToString().Trim());

                if (!isMatch)
                {
                    return new ValidationResult(false, "手机号码为非法值。");
                }
            }

            return new ValidationResult(true, null);
        }
    }
}
