/*
 * Code-behind only calls InitializeComponent, which builds the control from its XAML.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// EP_IncomeView.xaml 的交互逻辑
    /// </summary>
    public partial class EP_IncomeView : UserControl
    {
        public EP_IncomeView()
        {
            InitializeComponent();
        }
    }
}
