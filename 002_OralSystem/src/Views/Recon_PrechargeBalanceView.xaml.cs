/*
 * A WPF user control with no logic of its own; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// Recon_PrechargeBalanceView.xaml 的交互逻辑
    /// </summary>
    public partial class Recon_PrechargeBalanceView : UserControl
    {
        public Recon_PrechargeBalanceView()
        {
            InitializeComponent();
        }
    }
}
