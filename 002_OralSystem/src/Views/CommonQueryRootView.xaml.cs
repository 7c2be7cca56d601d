/*
 * User control whose only code-behind step is InitializeComponent, loading the content declared in
 * XAML.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// CommonQueryRootView.xaml 的交互逻辑
    /// </summary>
    public partial class CommonQueryRootView : UserControl
    {
        public CommonQueryRootView()
        {
            InitializeComponent();
        }
    }
}
