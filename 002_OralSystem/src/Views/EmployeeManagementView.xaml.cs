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
			// Leaving the page asks to save unsaved rows: by the time Unloaded runs the DataContext
			// is already gone, so the view model the view lets go of is asked.
			DataContextChanged += (s, e) => (e.OldValue as ViewModels.BaseDataGridCommandVM)?.DataGridLostFocusCommand.Execute(null);
		}
	}
}
