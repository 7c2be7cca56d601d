/*
 * Window code-behind whose constructor only builds the content declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
namespace OralSystem.Views
{
    /// <summary>
    /// BaseTypeSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class BaseTypeSettingView : Window
    {
        public BaseTypeSettingView()
        {
            InitializeComponent();
        }

      
    }
}
