/*
 * Code-behind for a user control whose constructor only builds the visual tree from its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// QueryEntryRecordView.xaml 的交互逻辑
    /// </summary>
    public partial class QueryEntryRecordView : System.Windows.Controls.UserControl
    {
        public QueryEntryRecordView()
        {
            InitializeComponent();
        }
    }
}
