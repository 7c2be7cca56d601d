/*
 * Code-behind for a user control that loads its XAML and registers two setting views under string
 * keys with UIVisualService, once per instance created.
 */
using System.Windows.Controls;
using MVVM.ViewBaseHelper;

namespace OralSystem.Views
{
    /// <summary>
    /// DisposalAndChargeConfigView.xaml 的交互逻辑
    /// </summary>
    public partial class DisposalAndChargeConfigView : UserControl
    {
        public DisposalAndChargeConfigView()
        {
            this.InitializeComponent();
            //注册uiservice
            UIVisualService.Register("DisposalTypeSettingView", typeof(DisposalTypeSettingView));
            UIVisualService.Register("ChargeTypeSettingView", typeof(ChargeTypeSettingView));
        }
    }
}
