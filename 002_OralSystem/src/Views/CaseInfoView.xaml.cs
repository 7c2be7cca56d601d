/*
 * Code-behind that only builds the window's XAML-defined content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// CaseInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class CaseInfoView : Window
    {
        public CaseInfoView()
        {
            InitializeComponent();
        }
    }
}
