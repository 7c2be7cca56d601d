/*
 * Builds file-open dialogs and appends text to files, creating the directory and file on first
 * write. WriteStringToFile gets its writer from CreateFileStreamWriter, which opens an existing
 * file for appending and creates a missing one.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;

namespace OralSystem.Helpers
{
    class FileHelper
    {
        #region 选择文件窗口

        /// <summary>
        /// Returns the dialog without showing it; the caller shows it and reads the chosen file.
        /// </summary>
        public static System.Windows.Forms.OpenFileDialog OpenFile(string filePath, string filter)
        {
            System.Windows.Forms.OpenFileDialog openFile = new System.Windows.Forms.OpenFileDialog();
            openFile.Filter = filter;
            openFile.InitialDirectory = filePath;
            return openFile;
        }

        public static System.Windows.Forms.OpenFileDialog OpenFile(string filePath)
        {
            string filter = "所有文件(*.*)|*.*";
            return OpenFile(filePath, filter);
        }

        #endregion

        #region 写入文件

        /// <summary>
        /// 给文件中写入字符串
        /// </summary>
        /// <param name="text"></param>
        /// <param name="fileDirectory"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static Boolean WriteStringToFile(String text, String fileDirectory, String fileName)
        {
            // Errors from creating the writer, such as a bad path, are outside the try and reach
            // the caller; only a failing write or close returns false.
            using (StreamWriter sw = CreateFileStreamWriter(fileDirectory, fileName))
            {
                try
                {
                    sw.WriteLine(text);
                    sw.Close();
                }
                catch (Exception e)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 获得文件流
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static StreamWriter CreateFileStreamWriter(String directory, String fileName)
        {
            StreamWriter sw = null;
            // The path is plain concatenation, so directory needs a trailing separator: logs\ with
            // a.txt gives logs\a.txt, while logs gives logsa.txt beside the created folder.
            String filePath = directory + fileName;

            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            if (!File.Exists(filePath))
            {
                sw = File.CreateText(filePath);
            }
            else
            {
                // Existing content is kept and each write is added after it.
                sw = File.AppendText(filePath);
            }

            return sw;
        }

        #endregion
    }
}
