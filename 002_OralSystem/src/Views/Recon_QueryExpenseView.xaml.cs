/*
 * A WPF user control whose constructor only loads the content declared in its XAML.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// Recon_QueryExpenseView.xaml 的交互逻辑
    /// </summary>
    public partial class Recon_QueryExpenseView : UserControl
    {
        public Recon_QueryExpenseView()
        {
            InitializeComponent();
        }
    }
}
