/*
 * Code-behind for a user control whose constructor only builds the visual tree declared in its
 * XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// AddOutboundOrderView.xaml 的交互逻辑
    /// </summary>
    public partial class AddOutboundOrderView : System.Windows.Controls.UserControl
    {
        public AddOutboundOrderView()
        {
            InitializeComponent();
        }
    }
}
