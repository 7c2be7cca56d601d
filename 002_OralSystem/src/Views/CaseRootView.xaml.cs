/*
 * User control code-behind that loads its XAML and registers CaseInfoView under both the add and
 * edit names, so both names open the same window type.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// CaseRootView.xaml 的交互逻辑
    /// </summary>
    public partial class CaseRootView : UserControl
    {
        public CaseRootView()
        {
            InitializeComponent();

            MVVM.ViewBaseHelper.UIVisualService.Register("AddCaseInfoView", typeof(CaseInfoView));
            MVVM.ViewBaseHelper.UIVisualService.Register("EditCaseInfoView", typeof(CaseInfoView));
        }

      
    }
}
