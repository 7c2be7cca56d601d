/*
 * Window code-behind that only loads its XAML; EntryWarehouseView registers it.
 */
using System.Windows;

namespace OralSystem.Views
{
	public partial class ProviderSettingView : Window
	{
		public ProviderSettingView()
		{
			this.InitializeComponent();
		}
	}
}
