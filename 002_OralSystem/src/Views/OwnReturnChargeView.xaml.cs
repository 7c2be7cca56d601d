/*
 * WPF window code-behind with no logic beyond loading its XAML.
 */
using System.Windows;

namespace OralSystem.Views
{
    /// <summary>
    /// OwnReturnChargeView.xaml 的交互逻辑
    /// </summary>
    public partial class OwnReturnChargeView : Window
    {
        public OwnReturnChargeView()
        {
            // Loads the markup-defined controls.
            InitializeComponent();
        }
    }
}
