/*
 * Code-behind for the T02 user control, built from the markup in T02.xaml.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Security.Cryptography;
using System.Runtime.Serialization.Json;
using System.Windows.Media.Animation;
using Newtonsoft.Json.Linq; //dll
using Newtonsoft.Json;
namespace OralSystem.Views
{
    /// <summary>
    /// T02.xaml 的交互逻辑
    /// </summary>
    public partial class T02 : UserControl
    {
        public T02()
        {
            // Creates the XAML elements and assigns the named fields.
            InitializeComponent();
        }
    }
}
