/*
 * User control whose code-behind only calls InitializeComponent to load the layout declared in
 * XAML.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// CQ_ProcessContentView.xaml 的交互逻辑
    /// </summary>
    public partial class CQ_ProcessContentView : UserControl
    {
        public CQ_ProcessContentView()
        {
            InitializeComponent();
        }
    }
}
