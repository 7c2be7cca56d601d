/*
 * Code-behind for the K01 user control, whose constructor loads the layout from K01.xaml.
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
    public partial class K01 : UserControl
    {
        public K01()
        {
            // InitializeComponent must run first, because named XAML elements stay null until it
            // has.
            InitializeComponent();
            
        }
    }
}
