/*
 * User control code-behind that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
	public partial class WarehouseCheckView : UserControl
	{
		public WarehouseCheckView()
		{
			this.InitializeComponent();
		}
	}
}
