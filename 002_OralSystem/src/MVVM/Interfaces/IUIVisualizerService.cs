using System;

namespace MVVM.Interfaces
{
    /// <summary>
    /// Dialog service: windows registered under a key, shown modally with a data context.
    /// </summary>
    public interface IUIVisualizerService
    {
        void Register(string key, Type winType);

        bool? ShowDialog(string key, object state);
    }

    public class UIVisualizerService : IUIVisualizerService
    {
        public void Register(string key, Type winType)
        {
            ViewBaseHelper.UIVisualService.Register(key, winType);
        }

        public bool? ShowDialog(string key, object state)
        {
            return ViewBaseHelper.UIVisualService.ShowDialog(key, state);
        }
    }
}
