/*
 * Code-behind for a window that only loads its XAML, so all content and behaviour come from the
 * markup.
 */
using System.Windows;

namespace OralSystem.Views
{
    /// <summary>
    /// CaseTemplateRenameView.xaml 的交互逻辑
    /// </summary>
    public partial class CaseTemplateReNameView : Window
    {
        public CaseTemplateReNameView()
        {
            InitializeComponent();
        }
    }
}
