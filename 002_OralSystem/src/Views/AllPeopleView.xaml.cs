/*
 * Code-behind for a user control that only loads its XAML, so everything it shows is defined in
 * markup.
 */
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// AllPeopleView.xaml 的交互逻辑
    /// </summary>
    public partial class AllPeopleView : UserControl
    {
        public AllPeopleView()
        {
            this.InitializeComponent();
        }
    }
}
