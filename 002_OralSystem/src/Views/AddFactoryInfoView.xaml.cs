/*
 * Code-behind for a window that only builds its XAML-defined layout and adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// AddFactoryInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class AddFactoryInfoView : Window
    {
        public AddFactoryInfoView()
        {
            InitializeComponent();
        }
    }
}
