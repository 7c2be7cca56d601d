/*
 * Code-behind for a WPF window; its constructor only loads the XAML-defined content.
 */
using System.Windows;

namespace OralSystem.Views
{
    /// <summary>
    /// VisitInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class VisitInfoView : Window
    {
        public VisitInfoView()
        {
            InitializeComponent();
        }
    }
}
