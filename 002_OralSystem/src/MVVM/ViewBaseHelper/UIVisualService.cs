using System;
using System.Collections.Generic;
using System.Windows;

namespace MVVM.ViewBaseHelper
{
    /// <summary>
    /// Key → window type registry. Views register their dialogs in their constructors;
    /// view models open them by key with the data context they give.
    /// </summary>
    public static class UIVisualService
    {
        private static readonly Dictionary<string, Type> windows = new Dictionary<string, Type>();

        public static void Register(string key, Type windowType)
        {
            windows[key] = windowType;
        }

        public static bool? ShowDialog(string key, object dataContext)
        {
            Type windowType;
            if (!windows.TryGetValue(key, out windowType))
            {
                throw new ArgumentException("No window registered under " + key, "key");
            }
            Window window = (Window)Activator.CreateInstance(windowType);
            window.DataContext = dataContext;
            Window owner = Application.Current == null ? null : Application.Current.MainWindow;
            if (owner != null && owner != window && owner.IsLoaded)
            {
                window.Owner = owner;
            }
            return window.ShowDialog();
        }
    }
}

namespace OralSystem.ViewModels
{
    /// <summary>
    /// Lets the view models that say <c>ViewBaseHelper.UIVisualService</c> after <c>using MVVM;</c> reach the dialog service.
    /// </summary>
    public static class ViewBaseHelper
    {
        public static class UIVisualService
        {
            public static void Register(string key, Type windowType)
            {
                MVVM.ViewBaseHelper.UIVisualService.Register(key, windowType);
            }

            public static bool? ShowDialog(string key, object dataContext)
            {
                return MVVM.ViewBaseHelper.UIVisualService.ShowDialog(key, dataContext);
            }
        }
    }
}
