/*
 * Group-level rule that accepts an employee whose phone is empty or passes
 * AppValidateHelper.IsValidPhone.
 */
using System.Globalization;
using System.Windows.Controls;
using OralSystem.Models;
using System.Windows.Data;
using OralSystem.Helpers;

namespace OralSystem.ValidationRules
{
    public class EmployeeValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            BindingGroup bindingGroup = value as BindingGroup;

            // Precondition: value is a binding group whose first item is an EmployeeModel.
            EmployeeModel employee = bindingGroup.Items[0] as EmployeeModel;

            if (string.IsNullOrEmpty(employee.Phone) || AppValidateHelper.IsValidPhone(employee.Phone))
            {
                return new ValidationResult(true, null);
            }
            else
            {
                return new ValidationResult(false,"电话号码格式无效");
            }
        }
    }
}
