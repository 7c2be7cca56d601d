/*
 * Code-behind for a UserControl whose only logic is InitializeComponent loading its XAML.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
   public partial class G02:UserControl
    {
       public G02()
        {
            InitializeComponent();
        }
    }
}
