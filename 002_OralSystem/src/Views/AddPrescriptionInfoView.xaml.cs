/*
 * Window whose code-behind only builds its XAML content through InitializeComponent.
 */
using System.Windows;

namespace OralSystem.Views
{
    public partial class AddPrescriptionInfoView : Window
    {
        public AddPrescriptionInfoView()
        {
            InitializeComponent();
        }
    }
}
