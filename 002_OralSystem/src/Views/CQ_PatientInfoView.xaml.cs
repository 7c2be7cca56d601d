/*
 * User control with no logic in code-behind; InitializeComponent builds it from its XAML markup.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// CQ_PatientInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class CQ_PatientInfoView : UserControl
    {
        public CQ_PatientInfoView()
        {
            InitializeComponent();
        }
    }
}
