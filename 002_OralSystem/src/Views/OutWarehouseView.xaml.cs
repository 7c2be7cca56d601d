using System.Windows.Controls;

namespace OralSystem.Views
{
	public partial class OutWarehouseView : UserControl
	{
		public OutWarehouseView()
		{
			// Builds the XAML-declared content; named elements exist only after this call.
			this.InitializeComponent();
		}
	}
}
