/*
 * Code-behind for a user control that builds its XAML layout and registers the names
 * AddFactoryInfoView and EditFactoryInfoView with the shared UIVisualService, pairing each name
 * with its window type.
 */
using System.Windows;
using System.Windows.Controls;
using OralSystem.ViewModels;

namespace OralSystem.Views
{
    /// <summary>
    /// Interaction logic for FactoryRootView.xaml
    /// </summary>
    public partial class FactoryRootView : UserControl
    {
        public FactoryRootView()
        {
            InitializeComponent();

            MVVM.ViewBaseHelper.UIVisualService.Register("AddFactoryInfoView", typeof(AddFactoryInfoView));
            MVVM.ViewBaseHelper.UIVisualService.Register("EditFactoryInfoView", typeof(EditFactoryInfoView));
        }
    }
}
