/*
 * The constructor only runs InitializeComponent, which builds this user control from its XAML.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// EP_ProjectDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class EP_ProjectDetailView : UserControl
    {
        public EP_ProjectDetailView()
        {
            InitializeComponent();
        }
    }
}
