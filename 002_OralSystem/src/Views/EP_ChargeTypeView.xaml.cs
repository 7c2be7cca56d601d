/*
 * User control; the code-behind only loads its XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// EP_ChargeTypeView.xaml 的交互逻辑
    /// </summary>
    public partial class EP_ChargeTypeView : UserControl
    {
        public EP_ChargeTypeView()
        {
            InitializeComponent();
        }
    }
}
