/*
 * Code-behind for the T07 user control; its constructor builds the elements declared in T07.xaml.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Security.Cryptography;
using System.Runtime.Serialization.Json;
using System.Windows.Media.Animation;
using Newtonsoft.Json.Linq; //dll
using Newtonsoft.Json;
using GalaSoft.MvvmLight.Messaging;
using OralSystem.ViewModels;
using OralSystem.Models;

namespace OralSystem.Views
{
    /// <summary>
    /// T07.xaml 的交互逻辑
    /// </summary>
    public partial class T07 : UserControl
    {
        public T07()
        {
            // Named elements from the XAML are usable only after this call returns.
            InitializeComponent();
            
        }
    }
}
