/*
 * Code-behind for the ReturnDataGrid user control; the WPF base type is spelled out because the
 * imported System.Windows.Forms also declares a UserControl.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Net.Sockets;
namespace OralSystem.Views
{
    /// <summary>
    /// ReturnDataGrid.xaml 的交互逻辑
    /// </summary>
    public partial class ReturnDataGrid : System.Windows.Controls.UserControl
    {
        public ReturnDataGrid()
        {
            InitializeComponent();
        }
    }
}
