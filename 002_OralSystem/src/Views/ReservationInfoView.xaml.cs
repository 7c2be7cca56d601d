/*
 * Code-behind for a window that loads its XAML and registers BaseTypeSettingView with
 * UIVisualService under the key "ReversationEventSettingVM".
 */
using System.Windows;
using MVVM.ViewBaseHelper;

namespace OralSystem.Views
{
    /// <summary>
    /// ReservationInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class ReservationInfoView : Window
    {
        /// <summary>
        ///  初始化一个新的<see cref="ReservationInfoView"/>类的实例
        /// </summary>
        public ReservationInfoView()
        {
            InitializeComponent();
            UIVisualService.Register("ReversationEventSettingVM", typeof(BaseTypeSettingView));
        }
    }
}
