/*
 * Code-behind for the T01 user control; its constructor builds the elements declared in T01.xaml.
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
    /// T01.xaml 的交互逻辑
    /// </summary>
    public partial class T01 : UserControl
    {
        public T01()
        {
            // Named elements from the markup become usable only after this call returns.
            InitializeComponent();       
        }
    }
}
