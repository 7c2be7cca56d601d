/*
 * Switches calendar between month and year view according to a button's Tag, and keeps it in that
 * view. Any display-mode change made on the calendar is reset to the chosen mode, and calendar2 is
 * shown only in year view.
 */
using System.Windows;
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// ReservationRootView2.xaml 的交互逻辑
    /// </summary>
    public partial class ReservationRootView2 : UserControl
    {
        public ReservationRootView2()
        {
            this.InitializeComponent();
            calendar.DisplayModeChanged += new System.EventHandler<CalendarModeChangedEventArgs>(calendar_DisplayModeChanged);

        }

        private CalendarMode SelectedCalendarMode;
        /// <summary>
        /// Forces calendar back to the chosen mode and selects the date it is showing.
        /// SelectedCalendarMode starts as Month.
        /// </summary>
        private void calendar_DisplayModeChanged(object sender, System.EventArgs e)
        {
            calendar.DisplayMode = SelectedCalendarMode;
            calendar.SelectedDate = calendar.DisplayDate;
        }

        private void Button_Click_ChangeCalendarDisplayMode(object sender, RoutedEventArgs e)
        {
            // Acts only when the click starts on a Button itself. A null Tag means month view and
            // any other Tag means year view.
            if (e.OriginalSource is Button)
            {
                object tag = (e.OriginalSource as Button).Tag;
                if (tag == null)
                {
                    // SelectedCalendarMode is set before DisplayMode, so if the mode-change
                    // handler runs it keeps the new mode instead of undoing it.
                    SelectedCalendarMode = CalendarMode.Month;
                    calendar.DisplayMode = CalendarMode.Month;

                    calendar2.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    SelectedCalendarMode = CalendarMode.Year;
                    calendar2.Visibility = System.Windows.Visibility.Visible;
                    calendar.DisplayMode = CalendarMode.Year;
                }
            }
        }
    }
}
