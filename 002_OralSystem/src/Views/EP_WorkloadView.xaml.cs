/*
 * User control whose code-behind does nothing but build its XAML via InitializeComponent.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// EP_WorkloadView.xaml 的交互逻辑
    /// </summary>
    public partial class EP_WorkloadView : UserControl
    {
        public EP_WorkloadView()
        {
            InitializeComponent();
        }
    }
}
