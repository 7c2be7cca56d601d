/*
 * Input-validation helpers: an 11-digit phone pattern check, a depth-first walk of the logical
 * tree that stops at the first control with a WPF validation error and gives it keyboard focus,
 * and a DataGrid check that runs that walk over each row.
 */
using OralSystem.ExtensionMethod;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace OralSystem.Helpers
{
    class AppValidateHelper
    {
        /// <summary>
        /// 手机号验证
        /// </summary>
        /// <param name="phone"></param>
        /// <returns></returns>
        public static bool IsValidPhone(string phone)
        {
            // The pattern is unanchored, so any text containing 11 consecutive digits passes, e.g.
            // "abc12345678901", while a 10-digit number fails.
            Regex numRegex = new Regex(@"[0-9]{11}");
            return numRegex.IsMatch(phone);
        }

        /// <summary>
        /// 递归检查所有子控件是否有错
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static bool IsValidDependencyObject(DependencyObject node)
        {
            if (node != null)
            {
                if (Validation.GetHasError(node))
                {
                    if (node is IInputElement)
                    {
                        // Focus moves to the offending control so the user lands on the field to
                        // correct.
                        Keyboard.Focus((IInputElement)node);
                    }
                    return false;
                }
            }

            // Children are visited in logical order and the walk returns at the first failure, so
            // only that one control receives focus.
            foreach (var o in LogicalTreeHelper.GetChildren(node))
            {
                if (o is DependencyObject && !IsValidDependencyObject((DependencyObject)o))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 验证DataGrid
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static bool IsValidDataGrid(DependencyObject node)
        {
            if (node is DataGrid grid)
            {
                // Every row is checked in index order; an empty grid passes.
                for (int i = 0; i < grid.Items.Count; i++)
                {
                    if (!IsValidDependencyObject(DataGridHelper.GetRow(grid, i)))
                    {
                        return false;
                    }
                }
            }
            else
            {
                // A node that is not a DataGrid is reported as invalid rather than skipped.
                return false;
            }
            return true;
        }


    }
}
