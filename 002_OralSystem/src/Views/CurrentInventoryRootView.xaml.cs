/*
 * User control code-behind whose constructor just loads the XAML.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
	public partial class CurrentInventoryRootView : UserControl
	{
		public CurrentInventoryRootView()
		{
			this.InitializeComponent();
		}
	}
}
