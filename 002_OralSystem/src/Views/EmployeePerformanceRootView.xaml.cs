/*
 * User control; this code-behind only calls InitializeComponent, which builds the content from its
 * XAML markup.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// EmployeePerformanceRootView.xaml 的交互逻辑
    /// </summary>
    public partial class EmployeePerformanceRootView : UserControl
    {
        public EmployeePerformanceRootView()
        {
            InitializeComponent();
        }
    }
}
