/*
 * User control code-behind whose constructor only initializes the components declared in its XAML
 * markup file.
 */
using System.Windows;
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// StatisticsOutboundView.xaml 的交互逻辑
    /// </summary>
    public partial class StatisticsOutboundView : System.Windows.Controls.UserControl
    {
        public StatisticsOutboundView()
        {
            InitializeComponent();
        }
    }
}
