/*
 * Moves the caret or selection in a PasswordBox by calling its non-public Select through
 * reflection.
 */
using System;
using System.Reflection;
using System.Windows.Controls;

namespace OralSystem.Helpers
{
    public static class PasswordBoxHelper
    {
        /// <summary>
        /// 设置passwordBox光标的位置（PasswordBox.Select 不公开，经反射调用）
        /// </summary>
        public static void SetPasswordBoxSelection(PasswordBox passwordBox, int start, int length)
        {
            MethodInfo select = passwordBox.GetType().GetMethod("Select", BindingFlags.Instance | BindingFlags.NonPublic);
            int end = passwordBox.Password.Length;
            // Both values are clipped to the password: with 5 characters, (2, 10) becomes (2, 3)
            // and (8, 1) becomes (5, 0).
            select.Invoke(passwordBox, new object[] { Math.Min(start, end), Math.Max(0, Math.Min(length, end - Math.Min(start, end))) });
        }
    }
}
