using System.Windows;
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// Interaction logic for BabyTeeth.xaml
    /// </summary>
    public partial class BabyTeeth : UserControl
    {
        public BabyTeeth()
        {
            // Only loads the XAML for the baby teeth layout.
            InitializeComponent();
        }
    }
}
