/*
 * Code-behind for the P03 user control; its constructor also registers the P031 window with the UI
 * visualizer service.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Timers;
using Newtonsoft.Json.Linq; //dll
using Newtonsoft.Json;

using OralSystem.Models;
using OralSystem.ViewModels;
using GalaSoft.MvvmLight.Messaging;
using MVVM;
using MVVM.Interfaces;
namespace OralSystem.Views
{
    /// <summary>
    /// P03.xaml 的交互逻辑
    /// </summary>
    public partial class P03 : UserControl
    {
        public P03()
        {
            InitializeComponent();
            // The service comes from ViewModelBase.ServiceProvider. The key "PO31" is spelled with
            // the letter O, and lookups must use that exact string.
            IUIVisualizerService visualizerService = ViewModelBase.ServiceProvider.GetService<IUIVisualizerService>();
            visualizerService.Register("PO31", typeof(P031)); 
        }
    }
}
