/*
 * Loads the control's XAML, then registers ProviderSettingView with UIVisualService under the
 * string key "ProviderSettingView".
 */
using MVVM.ViewBaseHelper;
using System.Windows.Controls;

namespace OralSystem.Views
{
	public partial class EntryWarehouseView : UserControl
	{
		public EntryWarehouseView()
		{
			this.InitializeComponent();
			UIVisualService.Register("ProviderSettingView", typeof(ProviderSettingView));
		}
	}
}
