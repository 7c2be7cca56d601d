/*
 * A WPF user control that loads its XAML, then registers the VisitInfoView window type with
 * UIVisualService under the name "VisitInfoView".
 */
using System.Windows.Controls;
using MVVM.ViewBaseHelper;

namespace OralSystem.Views
{
    /// <summary>
    /// RevisitPageView.xaml 的交互逻辑
    /// </summary>
    public partial class RevisitPageView : UserControl
    {
        public RevisitPageView()
        {
            InitializeComponent();
            UIVisualService.Register("VisitInfoView", typeof(VisitInfoView));
        }
    }
}
