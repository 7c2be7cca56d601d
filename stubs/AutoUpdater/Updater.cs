// Stand-in for the AutoUpdater library (the program's update service, which cannot be had here):
// the update check finds no update server and says so.
using System.Windows.Forms;

namespace AutoUpdater
{
    public static class Updater
    {
        /// <summary>
        /// Checks for a newer version; there is no update server here, so none is found.
        /// A manual check (from the About window) tells the user.
        /// </summary>
        public static bool CheckUpdateStatus(bool isManual)
        {
            if (isManual)
            {
                MessageBox.Show("未找到更新服务器，当前已是最新版本。", "检查更新");
            }
            return false;
        }
    }
}
