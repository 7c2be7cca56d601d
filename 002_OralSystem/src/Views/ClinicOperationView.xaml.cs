/*
 * Code-behind holds no logic: the constructor calls InitializeComponent to build the control from
 * XAML.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// ClinicOperationView.xaml 的交互逻辑
    /// </summary>
    public partial class ClinicOperationView : UserControl
    {
        public ClinicOperationView()
        {
            InitializeComponent();
        }
    }
}
