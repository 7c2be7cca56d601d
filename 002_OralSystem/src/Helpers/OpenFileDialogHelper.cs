/*
 * Builds an OpenFileDialog for image files and returns it without showing it; the caller shows it,
 * reads the chosen file and owns the dialog, which is disposable.
 */
using System;
using System.Windows.Forms;

namespace OralSystem.Helpers
{
    class OpenFileDialogHelper
    {
        public static OpenFileDialog OpenImageDialog()
        {
            try
            {
                // FilterIndex is one-based, so 1 selects the combined "All Image Files" filter.
                var openFileDialog = new OpenFileDialog
            {
                InitialDirectory = "c:\\",
                Filter = "All Image Files|*.bmp;*.ico;*.gif;*.jpeg;*.jpg;*.png;*.tif;*.tiff|" +
                               "Windows Icon(*.ico)|*.ico|" +
                               "Graphics Interchange Format (*.gif)|*.gif|" +
                               "JPEG File Interchange Format (*.jpg)|*.jpg;*.jpeg|" +
                               "Portable Network Graphics (*.png)|*.png|" +
                               "Tag Image File Format (*.tif)|*.tif;*.tiff",
                FilterIndex = 1,
                RestoreDirectory = true
            };
                return openFileDialog;
            }
            catch (Exception ex)
            {
                // Callers get null here and must check for it before showing the dialog.
                LogHelper.CreateLog("打开图片选择框出错", ex);
                return null;
            }
            
        }
    }
}
