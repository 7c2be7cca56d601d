/*
 * Validates a new account number. Blank input passes; other input must be exactly 11 digits after
 * trimming and must not be registered yet, which is the inverse of AccountIsExistValidationRule on
 * the lookup.
 */
using System;
using System.Windows.Controls;
using System.Globalization;
using System.Text.RegularExpressions;
using OralSystem.Helpers;

namespace OralSystem.ValidationRules
{
    public class AccountValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string tempValue = value == null ? string.Empty : value.ToString().Trim();

            if (value != null && !string.IsNullOrEmpty(tempValue)) 
            {
                Regex phoneFormatRegex = new Regex(@"^[0-9]{11}$");
                bool isMatch = phoneFormatRegex.IsMatch(tempValue);

                if (!isMatch)
                {
                    return new ValidationResult(false, "手机号无效。");
                }

                // Example: a well-formed number that the lookup finds is rejected as already
                // registered.
                if (RegisterHelper.IsAccountExist(tempValue))
                {
                    return new ValidationResult(false, "手机号已注册。");
                }
            }

            return new ValidationResult(true,null);
        }
    }
}
