/*
 * Window with no code-behind logic beyond building its XAML content.
 */
using System.Windows;

namespace OralSystem.Views
{
    public partial class EditPrescriptionInfoView : Window
    {
        public EditPrescriptionInfoView()
        {
            InitializeComponent();
        }
    }
}
