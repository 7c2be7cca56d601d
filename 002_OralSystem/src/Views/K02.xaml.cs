/*
 * Code-behind for the K02 user control; the shown constructor loads the layout declared in
 * K02.xaml.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Security.Cryptography;
using System.Runtime.Serialization.Json;
using System.Windows.Media.Animation;
using Newtonsoft.Json.Linq; //dll
using Newtonsoft.Json;
using OralSystem.ViewModels;
using OralSystem.Models;
using GalaSoft.MvvmLight.Messaging;
namespace OralSystem.Views
{
    /// <summary>
    /// K02.xaml 的交互逻辑
    /// </summary>
    public partial class K02 : UserControl
    {
        public K02()
        {
            // Builds the element tree from the XAML and hooks up the event handlers the markup
            // names on this class.
            InitializeComponent();
            
        }

       
    }
}
