/*
 * Code-behind for a WPF user control; construction runs InitializeComponent, which builds the
 * elements declared in XAML.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// Recon_QueryChargeOrderView.xaml 的交互逻辑
    /// </summary>
    public partial class Recon_QueryChargeOrderView : UserControl
    {
        public Recon_QueryChargeOrderView()
        {
            InitializeComponent();
        }
    }
}
