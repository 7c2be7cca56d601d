/*
 * User control; the constructor just calls InitializeComponent to build the control declared in
 * its XAML file.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// ChargeForReconciliationRootView.xaml 的交互逻辑
    /// </summary>
    public partial class ChargeForReconciliationRootView : UserControl
    {
        public ChargeForReconciliationRootView()
        {
            InitializeComponent();
        }
    }
}
