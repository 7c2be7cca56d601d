/*
 * Code-behind for the K03 user control, built by loading the markup in K03.xaml.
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
    /// K03.xaml 的交互逻辑
    /// </summary>
    public partial class K03 : UserControl
    {
        public K03()
        {
            // Creates the XAML-declared elements and assigns the named fields.
            InitializeComponent();    
        }
    }
}
