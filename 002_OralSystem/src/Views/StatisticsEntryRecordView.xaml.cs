/*
 * Code-behind for a user control; its constructor does nothing except build the visual tree
 * declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// StatisticsEntryRecordView.xaml 的交互逻辑
    /// </summary>
    public partial class StatisticsEntryRecordView : System.Windows.Controls.UserControl
    {
        public StatisticsEntryRecordView()
        {
            InitializeComponent();
        }
    }
}
