/*
 * Lists the printers of the local print server and reads or sets the Windows default printer,
 * through System.Printing and a winspool.drv call.
 */
using System;
using System.Collections.Generic;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Linq;

namespace OralSystem.Helpers
{
    // 窗口中打印机的相关操作，使用wpf接口
    public class WindowSysPrinterHelper
    {
        /// <summary>
        /// 设置默认打印机
        /// </summary>
        /// <param name="Name">打印机的名称</param>
        /// <returns></returns>
        [DllImport("winspool.drv")] //引用winspool.drv
        public static extern bool SetDefaultPrinter(string Name);

        /// <summary>
        /// 获得本地打印机名列表
        /// </summary>
        /// <returns></returns>
        public static List<string> GetLocalPrinterNames()
        {
            List<String> list = new List<String>();

            // Both the server and the queue collection are disposed once the names are copied out.
            using (PrintServer printServer = new PrintServer())
            using (var queues = printServer.GetPrintQueues())
            {
                foreach (PrintQueue printer in queues)
                {
                    list.Add(printer.FullName);
                }
            }

            return list;
        }

        public static List<PrintQueue> GetLocalPrinters()
        {
            // Returns the PrintQueue objects rather than names, in the order the server lists
            // them.
            PrintServer printServer = new PrintServer();
            var queues = printServer.GetPrintQueues();

            return queues.ToList();
        }

        /// <summary>
        /// 获得默认打印机的名字
        /// </summary>
        /// <returns></returns>
        public static string GetDefaultPrinterName()
        {
            // The default queue is disposed after its FullName is read, so only the name leaves
            // the method.
            using (PrintQueue printQueue = LocalPrintServer.GetDefaultPrintQueue())
                return printQueue.FullName;
        }
    }
}
