/*
 * Code-behind for a user control that builds its XAML layout and then registers the name
 * CaseTemplateReNameView with the shared UIVisualService, paired with that view's type.
 */
using System.Windows;
using System.Windows.Controls;
using OralSystem.ViewModels;

namespace OralSystem.Views
{
    /// <summary>
    /// CaseTemplateConfigView.xaml 的交互逻辑
    /// </summary>
    public partial class CaseTemplateConfigView : UserControl
    {
        public CaseTemplateConfigView()
        {
            InitializeComponent();

            MVVM.ViewBaseHelper.UIVisualService.Register("CaseTemplateReNameView", typeof(CaseTemplateReNameView));
        }
    }
}
