/*
 * Code-behind for a user control that only loads its XAML, so all content and behaviour are
 * defined in markup.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// TreatmentRegisterView.xaml 的交互逻辑
    /// </summary>
    public partial class TreatmentRegisterView : UserControl
    {
        public TreatmentRegisterView()
        {
            this.InitializeComponent();
        }
    }
}
