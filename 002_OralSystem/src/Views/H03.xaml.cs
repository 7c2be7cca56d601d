/*
 * Code-behind for the H03 user control; its constructor builds the controls declared in H03.xaml.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using OralSystem.ViewModels;
using MVVM.Interfaces;
namespace OralSystem.Views
{
    /// <summary>
    /// H03.xaml 的交互逻辑
    /// </summary>
    public partial class H03 : UserControl
    {
        public H03()
        {
            InitializeComponent();
        }
    }
}
