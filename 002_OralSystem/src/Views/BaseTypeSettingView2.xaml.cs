/*
 * Code-behind that builds the window's XAML-defined content through InitializeComponent and adds
 * no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using OralSystem.ViewModels;
using System.Windows.Media.Animation;
using OralSystem.Helpers;
using OralSystem.Models;

namespace OralSystem.Views
{
    /// <summary>
    /// BaseTypeSettingView2.xaml 的交互逻辑
    /// </summary>
    public partial class BaseTypeSettingView2 : Window
    {
        public BaseTypeSettingView2()
        {
            InitializeComponent();
            
        }

       
    }
}
