/*
 * Window code-behind that, after InitializeComponent builds the XAML content, registers
 * DisposalTypeSettingView and ChargeTypeSettingView with UIVisualService under string keys, so
 * later calls can open those views by name.
 */
using OralSystem.Models;
using OralSystem.Helpers;
using System.Windows;
using MVVM.ViewBaseHelper;
using System.Printing;
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// DisposalChargeSettingView2.xaml 的交互逻辑
    /// </summary>
    public partial class DisposalChargeSettingView2 : Window
    {
        public DisposalChargeSettingView2()
        {
            InitializeComponent();
            
            UIVisualService.Register("DisposalTypeSettingView",typeof(DisposalTypeSettingView));
            UIVisualService.Register("ChargeTypeSettingView", typeof(ChargeTypeSettingView));
        }
    }
}
