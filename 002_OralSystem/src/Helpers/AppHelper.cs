/*
 * Static application helpers: a shared main-window reference, copying shortcut files from the
 * Start Menu's Programs\Microsoft folder onto the desktop, and emptying the Update folder under
 * the startup path of its subfolders.
 */
using OralSystem.ExtensionMethod;
using OralSystem.Views;
using System;
using System.IO;
using System.Windows.Controls;

namespace OralSystem.Helpers
{
    class AppHelper
    {
        /// <summary>
        /// Nothing in this class assigns it, so it is null until other code sets it.
        /// </summary>
        public static MainWindow CurrentMainWindow;

        /// <summary>
        /// 创建桌面快捷方式
        /// </summary>
        public static void CreateDesktopShortCut()
        {
            string source = System.Environment.GetFolderPath(System.Environment.SpecialFolder.StartMenu);
            if (!source.EndsWith("\\"))
            {
                source += "\\";
            }
            // If this folder does not exist the method returns without copying anything.
            source += "Programs\\Microsoft";
            if (!Directory.Exists(source))
            {
                return;
            }
            string newFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
            if (!newFile.EndsWith("\\"))
            {
                newFile += "\\";
            }
            // GetFiles lists only top-level files, so shortcuts inside nested subfolders are not
            // copied.
            foreach (var file in Directory.GetFiles(source))
            {
                FileInfo fileInfo = new FileInfo(file);
                // A desktop file with the same name is kept rather than overwritten, so repeated
                // calls copy only entries that are missing.
                if (!System.IO.File.Exists(newFile + fileInfo.Name))
                {
                    fileInfo.CopyTo(newFile + fileInfo.Name);
                }
            }
        }

        /// <summary>
        /// 清理更新目录下的文件
        /// </summary>
        public static void ClearUpdateDir()
        {
            // Any failure, such as a locked file, ends the cleanup at that point with no error
            // reported.
            try
            {
                //清理更新目录下的文件
                var updatePath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Update");
                if (Directory.Exists(updatePath))
                {
                    // Only subdirectories are deleted, each recursively; files lying directly in
                    // Update remain.
                    foreach (var info in Directory.EnumerateDirectories(updatePath))
                    {
                        Directory.Delete(info,true);
                    }
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
