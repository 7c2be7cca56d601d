/*
 * A WPF user control that loads its XAML and registers the VisitInfoView window type with
 * UIVisualService under "VisitInfoView", as RevisitPageView also does.
 */
using System.Windows.Controls;
using MVVM.ViewBaseHelper;

namespace OralSystem.Views
{
    /// <summary>
    /// VisitRootView.xaml 的交互逻辑
    /// </summary>
    public partial class VisitRootView : UserControl
    {
        public VisitRootView()
        {
            InitializeComponent();
            UIVisualService.Register("VisitInfoView", typeof(VisitInfoView));
        }
    }
}
