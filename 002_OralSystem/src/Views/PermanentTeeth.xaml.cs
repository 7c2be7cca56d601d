using System.Windows;
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// Interaction logic for PermanentTeeth.xaml
    /// </summary>
    public partial class PermanentTeeth : UserControl
    {
        public PermanentTeeth()
        {
            // Only loads the XAML for the permanent teeth layout.
            InitializeComponent();
        }
    }
}
