/*
 * Shows the about window: when it loads it writes the current version string into versionTB, and
 * its button asks Updater to check for updates, passing true.
 */
using AutoUpdater;
using System.Windows;
using OralSystem.Helpers;

namespace OralSystem.Views
{
    /// <summary>
    /// AboutAppView.xaml 的交互逻辑
    /// </summary>
    public partial class AboutAppView : Window
    {
        public AboutAppView()
        {
            this.InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.versionTB.Text = SoyaConfigHelper.GetCurrentVersionStr();
        }

        private void Button_Click_CheckUpdate(object sender, RoutedEventArgs e)
        {
            Updater.CheckUpdateStatus(true);
        }
    }
}
