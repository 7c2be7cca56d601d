/*
 * Code-behind of a WPF user control: the constructor just builds the content declared in XAML.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// Recon_ExpenseTypeView.xaml 的交互逻辑
    /// </summary>
    public partial class Recon_ExpenseTypeView : UserControl
    {
        public Recon_ExpenseTypeView()
        {
            InitializeComponent();
        }
    }
}
