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
        }
    }
}
