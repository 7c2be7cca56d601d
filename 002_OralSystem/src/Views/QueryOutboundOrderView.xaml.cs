/*
 * User control code-behind with no logic beyond loading the controls declared in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// QueryOutboundOrderView.xaml 的交互逻辑
    /// </summary>
    public partial class QueryOutboundOrderView : System.Windows.Controls.UserControl
    {
        public QueryOutboundOrderView()
        {
            InitializeComponent();
        }
    }
}
