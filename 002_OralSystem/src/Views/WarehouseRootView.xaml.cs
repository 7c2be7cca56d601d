/*
 * Code-behind for a user control that just loads its XAML.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
	public partial class WarehouseRootView : UserControl
	{
		public WarehouseRootView()
		{
			this.InitializeComponent();
		}
	}
}
