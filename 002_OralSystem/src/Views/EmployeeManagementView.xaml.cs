using MVVM.ViewBaseHelper;
using System.Windows.Controls;

namespace OralSystem.Views
{
	public partial class EmployeeManagementView : System.Windows.Controls.UserControl
	{
		public EmployeeManagementView()
		{
			this.InitializeComponent();
			// The string key must match the name used when requesting this view.
			UIVisualService.Register("ConfigAccountView", typeof(ConfigAccountView));
		}
	}
}
