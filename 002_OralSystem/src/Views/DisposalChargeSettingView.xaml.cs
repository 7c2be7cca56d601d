/*
 * Window code-behind that loads its XAML, then registers the disposal type and charge type setting
 * windows with UIVisualService so they can be opened by those names.
 */
namespace OralSystem.Views
{
    /// <summary>
    /// DisposalChargeSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class DisposalChargeSettingView : System.Windows.Window
    {
        public DisposalChargeSettingView()
        {

            InitializeComponent();
            MVVM.ViewBaseHelper.UIVisualService.Register("DisposalTypeSettingView", typeof(DisposalTypeSettingView));
            MVVM.ViewBaseHelper.UIVisualService.Register("ChargeTypeSettingView", typeof(ChargeTypeSettingView));
        }

    }
}
