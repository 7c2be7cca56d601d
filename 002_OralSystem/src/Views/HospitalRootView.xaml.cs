/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// HospitalRootView.xaml 的交互逻辑
    /// </summary>
    public partial class HospitalRootView : UserControl
    {
        public HospitalRootView()
        {
            this.InitializeComponent();
        }
    }
}
