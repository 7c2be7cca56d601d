/*
 * Code-behind for the P031 window, which P03 registers with the UI visualizer service under the
 * key "PO31".
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Security.Cryptography;
using System.Windows.Xps;
using System.Runtime.Serialization.Json;
using System.Windows.Media.Animation;
using Newtonsoft.Json.Linq; //dll
using Newtonsoft.Json;
using OralSystem.ViewModels;
namespace OralSystem.Views
{
    /// <summary>
    /// P031.xaml 的交互逻辑
    /// </summary>
    public partial class P031 : Window
    {
        public P031()
        {
            // Loads the window's layout from P031.xaml.
            InitializeComponent();
        }
    }
}
