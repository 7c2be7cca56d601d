/*
 * Window code-behind whose constructor only builds its XAML-declared content.
 */
using System.Windows;
namespace OralSystem.Views
{
    /// <summary>
    /// PreChargeView.xaml 的交互逻辑
    /// </summary>
    public partial class PreChargeView : Window
    {
        public PreChargeView()
        {
            InitializeComponent();
        }

        
    }
}
