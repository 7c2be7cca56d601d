using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// Treatment records across patients (DiagnosePageVM): one DisposalInfoView per day and patient.
    /// </summary>
    public partial class DiagnosePageView : UserControl
    {
        public DiagnosePageView()
        {
            InitializeComponent();
        }
    }
}
