using System.Windows;
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// Interaction logic for DispsalInfoRootView.xaml
    /// </summary>
    public partial class DispsalInfoRootView : UserControl
    {
        public DispsalInfoRootView()
        {
            InitializeComponent();

            // The tooth chart window is opened by this key; the strings must match.
            MVVM.ViewBaseHelper.UIVisualService.Register("TeethControl", typeof(TeethControl));

            // UnLoadedCommand (Cleanup) for the view model the view lets go of: by the time Unloaded
            // runs the DataContext is already cleared, and an old view model left registered would
            // answer every delete message again.
            DataContextChanged += (s, e) => (e.OldValue as ViewModels.CustomViewModelBase)?.UnLoadedCommand.Execute(null);
        }
    }
}
