/*
 * Window code-behind whose constructor only runs InitializeComponent to build the XAML-declared
 * content.
 */
using System.Windows;
using System.Windows.Controls;
using MVVM;
using OralSystem.ViewModels;
namespace OralSystem.Views
{
    /// <summary>
    /// DeleteChargeView.xaml 的交互逻辑
    /// </summary>
    public partial class DeleteChargeView : Window
    {
        public DeleteChargeView()
        {
            InitializeComponent();
        }

      
    }
}
