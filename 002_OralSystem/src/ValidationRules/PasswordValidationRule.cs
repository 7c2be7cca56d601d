/*
 * Accepts a blank password, or one of 6 to 20 ASCII letters and digits after trimming.
 */
using System;
using System.Windows.Controls;
using System.Globalization;
using System.Text.RegularExpressions;

namespace OralSystem.ValidationRules
{
    public class PasswordValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null && !string.IsNullOrEmpty(value.ToString().Trim()))
            {
                // Example: "abc12" is too short and "abc12!" has a symbol, so both fail; "abc123"
                // passes.
                Regex passwordFormatRegex = new Regex(@"^[a-zA-Z0-9]{6,20}$");
                bool isMatch = passwordFormatRegex.IsMatch(value.ToString().Trim());

                if (!isMatch)
                {
                    return new ValidationResult(false, "密码为6-20位数字或字母。");
                }
            }

            return new ValidationResult(true, null);
        }
    }
}
