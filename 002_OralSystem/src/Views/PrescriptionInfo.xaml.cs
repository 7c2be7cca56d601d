/*
 * Code-behind for the PrescriptionInfo user control. The WPF base type is written in full because
 * the imported System.Windows.Forms also declares UserControl.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Net.Sockets;
using Newtonsoft.Json.Linq; //dll
using Newtonsoft.Json;
namespace OralSystem.Views
{
    /// <summary>
    /// PrescriptionInfo.xaml 的交互逻辑
    /// </summary>
    public partial class PrescriptionInfo : System.Windows.Controls.UserControl
    {
        public PrescriptionInfo()
        {
            InitializeComponent();
            // Maps each name to its view type, so callers must use the exact strings
            // "AddPrescriptionInfoView" and "EditPrescriptionInfoView".
            MVVM.ViewBaseHelper.UIVisualService.Register("AddPrescriptionInfoView", typeof(AddPrescriptionInfoView));
            MVVM.ViewBaseHelper.UIVisualService.Register("EditPrescriptionInfoView", typeof(EditPrescriptionInfoView));
        }
    }
}
