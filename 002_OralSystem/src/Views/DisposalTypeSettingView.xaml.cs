/*
 * Code-behind for a window that only builds its XAML-defined layout and adds no behaviour of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// DisposalTypeSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class DisposalTypeSettingView : Window
    {
        public DisposalTypeSettingView()
        {
            InitializeComponent();
        }
    }
}
