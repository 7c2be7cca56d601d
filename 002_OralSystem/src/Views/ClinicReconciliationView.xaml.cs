/*
 * User control built from its XAML by InitializeComponent; the code-behind adds nothing else.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// ClinicReconciliationView.xaml 的交互逻辑
    /// </summary>
    public partial class ClinicReconciliationView : UserControl
    {
        public ClinicReconciliationView()
        {
            InitializeComponent();
        }
    }
}
