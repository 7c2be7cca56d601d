using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// ScreenageRootView.xaml 的交互逻辑: the current patient's images (影像 tab)
    /// </summary>
    public partial class ScreenageRootView : UserControl
    {
        public ScreenageRootView()
        {
            this.InitializeComponent();
        }
    }
}
