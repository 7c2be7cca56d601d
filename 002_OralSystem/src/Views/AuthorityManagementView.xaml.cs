/*
 * Code-behind for a user control that only loads its XAML, so all content and behaviour are
 * defined in markup.
 */
using System.Windows.Controls;
namespace OralSystem.Views
{
    /// <summary>
    /// AuthorityManagementView.xaml 的交互逻辑
    /// </summary>
    public partial class AuthorityManagementView : UserControl
    {
        public AuthorityManagementView()
        {
            this.InitializeComponent();
        }
    }
}
