/*
 * User control named Huifang whose constructor only builds its XAML-declared content.
 */
using System.Windows;
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// Huifang.xaml 的交互逻辑
    /// </summary>
    public partial class Huifang : UserControl
    {
        public Huifang()
        {
            InitializeComponent();
        }
    }
}
