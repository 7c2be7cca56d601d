/*
 * A WPF user control whose code-behind does nothing beyond loading its XAML markup.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// ManagementView.xaml 的交互逻辑
    /// </summary>
    public partial class ManagementView : UserControl
    {
        public ManagementView()
        {
            this.InitializeComponent();
        }
    }
}
