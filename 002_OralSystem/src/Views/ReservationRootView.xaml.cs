/*
 * Code-behind for a user control that loads its XAML and registers ReservationInfoView with
 * UIVisualService under the key "ReservationInfoView".
 */
using System.Windows.Controls;
using MVVM.ViewBaseHelper;

namespace OralSystem.Views
{
    /// <summary>
    /// ReservationRootView.xaml 的交互逻辑
    /// </summary>
    public partial class ReservationRootView : UserControl
    {
        public ReservationRootView()
        {
            this.InitializeComponent();
            //注册uiservice
            UIVisualService.Register("ReservationInfoView", typeof(ReservationInfoView));
        }
    }
}
