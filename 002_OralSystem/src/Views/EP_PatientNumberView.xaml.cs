/*
 * User control with no code-behind logic beyond InitializeComponent, which builds it from XAML.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// EP_PatientNumberView.xaml 的交互逻辑
    /// </summary>
    public partial class EP_PatientNumberView : UserControl
    {
        public EP_PatientNumberView()
        {
            InitializeComponent();
        }
    }
}
