/*
 * Loads a XAML resource packed with the application, addressed by a relative URI, and returns the
 * parsed object tree, or null when the resource is missing or cannot be parsed.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Resources;

namespace OralSystem.Helpers
{
    /// <summary>
    /// Xaml的帮助类.
    /// </summary>
    class XamlHelper
    {
        /// <summary>
        /// 获取控件
        /// </summary>
        /// <param name="filePath">控件路径</param>
        /// <returns></returns>
        public static object LoadXaml(string filePath)
        {
            Uri uri = new Uri(filePath, UriKind.Relative);
            StreamResourceInfo info = Application.GetResourceStream(uri);
            if (info != null && info.Stream != null)
            {
                // Disposing the reader also closes the resource stream, so XamlReader has to
                // finish reading before this block exits.
                using (StreamReader sr = new StreamReader(info.Stream))
                {
                    try
                    {
                        return XamlReader.Load(info.Stream);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
            }
            return null;
        }
    }
}
