/*
 * WPF window code-behind; the constructor only loads the XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// ChargePrintSetView.xaml 的交互逻辑
    /// </summary>
    public partial class ChargePrintSetView : Window
    {
        public ChargePrintSetView()
        {

            // Builds the controls declared in XAML.
            InitializeComponent();
        }


    }
}
