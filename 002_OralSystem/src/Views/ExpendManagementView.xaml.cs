/*
 * Code-behind for a user control that loads its XAML and registers BaseTypeSettingView2 under the
 * key "ConfigExpendTypeView" with UIVisualService.
 */
using System.Windows.Controls;
using MVVM.ViewBaseHelper;

namespace OralSystem.Views
{
    /// <summary>
    /// ExpendManagementView.xaml 的交互逻辑
    /// </summary>
    public partial class ExpendManagementView : UserControl
    {
        public ExpendManagementView()
        {
            this.InitializeComponent();
            UIVisualService.Register("ConfigExpendTypeView", typeof(Views.BaseTypeSettingView2));
        }
    }
}
