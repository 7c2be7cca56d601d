/*
 * Window code-behind whose constructor only loads its XAML-declared content.
 */
namespace OralSystem.Views
{
    /// <summary>
    /// ChargeTypeSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class ChargeTypeSettingView : System.Windows.Window
    {
        public ChargeTypeSettingView()
        {
            InitializeComponent();
        }
    }
}
