/*
 * Code-behind of a WPF user control that holds no logic beyond loading its XAML.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// Recon_QueryPrechargeView.xaml 的交互逻辑
    /// </summary>
    public partial class Recon_QueryPrechargeView : UserControl
    {
        public Recon_QueryPrechargeView()
        {
            InitializeComponent();
        }
    }
}
