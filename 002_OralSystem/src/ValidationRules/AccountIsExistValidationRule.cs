/*
 * Validates that input names a registered account. Blank input passes; other input must be exactly
 * 11 digits after trimming and must already exist.
 */
using System;
using System.Windows.Controls;
using System.Globalization;
using System.Text.RegularExpressions;
using OralSystem.Helpers;

namespace OralSystem.ValidationRules
{
    public class AccountIsExistValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Null becomes empty text, which the check below lets through.
            string tempValue = value == null ? string.Empty : value.ToString().Trim();

            if (value != null && !string.IsNullOrEmpty(tempValue))
            {
                Regex phoneFormatRegex = new Regex(@"^[0-9]{11}$");
                bool isMatch = phoneFormatRegex.IsMatch(tempValue);

                if (!isMatch)
                {
                    return new ValidationResult(false, "手机号无效。");
                }

                // The format check runs first, so the account lookup only sees well-formed
                // numbers.
                if(!RegisterHelper.IsAccountExist(tempValue))
                {
                    return new ValidationResult(false, "手机号未注册。");
                }
            }

            return new ValidationResult(true, null);
        }
    }
}
