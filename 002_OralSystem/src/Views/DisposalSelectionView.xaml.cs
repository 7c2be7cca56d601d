/*
 * Code-behind for a window that builds its XAML layout and then registers the name
 * DisposalChargeSettingView with the shared UIVisualService, paired with that type.
 */
using System.Windows;
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// DisposalSelectionView.xaml 的交互逻辑
    /// </summary>
    public partial class DisposalSelectionView : Window
    {
        public DisposalSelectionView()
        {
            InitializeComponent();

            MVVM.ViewBaseHelper.UIVisualService.Register("DisposalChargeSettingView", typeof(DisposalChargeSettingView));
        }
    }
}
