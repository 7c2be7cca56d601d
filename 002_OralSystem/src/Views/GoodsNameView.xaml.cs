/*
 * Loads the control's XAML, then registers BaseTypeSettingView with UIVisualService under a
 * matching string key.
 */
using MVVM.ViewBaseHelper;
using System.Windows.Controls;

namespace OralSystem.Views
{
	public partial class GoodsNameView : UserControl
	{
		public GoodsNameView()
		{
			this.InitializeComponent();
			UIVisualService.Register("BaseTypeSettingView", typeof(BaseTypeSettingView));
		}
	}
}
