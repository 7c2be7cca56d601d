/*
 * User control code-behind that loads its XAML, then registers five charge-related window types
 * with UIVisualService under their class names. ShowDialog calls elsewhere can then open those
 * windows by these names.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// ChargeRootView.xaml 的交互逻辑
    /// </summary>
    public partial class ChargeRootView : UserControl
    {
        public ChargeRootView()
        {
            InitializeComponent();
            MVVM.ViewBaseHelper.UIVisualService.Register("ChargeInfoView", typeof(ChargeInfoView));
            MVVM.ViewBaseHelper.UIVisualService.Register("PreChargeView", typeof(PreChargeView));
            MVVM.ViewBaseHelper.UIVisualService.Register("DeleteChargeView", typeof(DeleteChargeView));
            MVVM.ViewBaseHelper.UIVisualService.Register("OwnReturnChargeView", typeof(OwnReturnChargeView));
            MVVM.ViewBaseHelper.UIVisualService.Register("ChargePrintSetView", typeof(ChargePrintSetView));
        }

    }
}
