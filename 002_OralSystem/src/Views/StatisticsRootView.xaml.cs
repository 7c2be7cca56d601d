/*
 * A WPF user control whose constructor does nothing but load its XAML-declared content.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// StatisticsRootView.xaml 的交互逻辑
    /// </summary>
    public partial class StatisticsRootView : UserControl
    {
        public StatisticsRootView()
        {
            InitializeComponent();
        }
    }
}
