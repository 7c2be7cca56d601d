/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
	public partial class AddEntryRecordView : UserControl
	{
		public AddEntryRecordView()
		{
			this.InitializeComponent();
		}
	}
}
