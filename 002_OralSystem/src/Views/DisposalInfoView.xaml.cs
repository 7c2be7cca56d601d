/*
 * Code-behind for a user control that builds its XAML layout and then registers the name
 * DisposalSelectionView with the shared UIVisualService, paired with that window's type.
 */
using System.Windows;
using System.Windows.Controls;
using OralSystem.ViewModels;

namespace OralSystem.Views
{
    /// <summary>
    /// Interaction logic for DisposalRecordInfo.xaml
    /// </summary>
    public partial class DisposalInfoView : UserControl
    {
        public DisposalInfoView()
        {
            InitializeComponent();

            MVVM.ViewBaseHelper.UIVisualService.Register("DisposalSelectionView", typeof(DisposalSelectionView));
        }
    }
}
