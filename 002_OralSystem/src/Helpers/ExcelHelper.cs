/*
 * Exports what a WPF DataGrid shows to an .xls file the user picks, using a new Excel instance
 * started through COM. Column headers go in the first row and each item's cells below, read from
 * the cell's TextBlock or ComboBox text. The workbook is saved in Excel 8 format and closed, and
 * the finally block quits the instance once it has been created.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Excel = Microsoft.Office.Interop.Excel;

namespace OralSystem.Helpers
{
    public class ExcelHelper
    {
        /// <summary>
        /// 导出excel
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <param name="fileName"></param>
        public static void ExportExcel(DataGrid dataGrid, String fileName)
        {
            // If Excel cannot be created, for example when it is not installed, the user is told
            // and the method returns before any dialog opens.
            Type type = Type.GetTypeFromProgID("Excel.Application");
            Excel.Application xlApp = null;
            try
            {
                xlApp = (Excel.Application)Activator.CreateInstance(type);
            }
            catch
            {
                System.Windows.MessageBox.Show("未安装Excel组件，请先安装Microsoft Excel 或者 WPS Office 工具！");
                return;
            }

            try
            {
                System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                saveFileDialog.DefaultExt = "xls"; //默认保存文件的后缀
                saveFileDialog.Filter = "xls files(*.xls)|*.xls|All files(*.*)|*.*"; //保存文件类型格式
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.FileName = fileName;  // 初始化文件名

                // Cancelling the dialog skips the export; the finally block still quits Excel.
                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    String path = saveFileDialog.FileName;//获取保存文件的路径

                    xlApp.Visible = false;
                    Excel.Workbook xlBook = xlApp.Workbooks.Add(Type.Missing);
                    Excel.Worksheet xlSheet = (Excel.Worksheet)xlBook.Worksheets[1];
                    Excel.Range range = null;
                    // All cells are addressed as offsets from A1: offset (0, i) is header column i
                    // and offset (i + 1, j) is item i, column j, so item 0 lands in row 2.
                    range = xlSheet.get_Range("A1", Type.Missing);

                    for (int i = 0; i < dataGrid.Columns.Count; i++)
                    {
                        range.get_Offset(0, i).Cells.Value2 = dataGrid.Columns[i].Header.ToString();
                    }

                    for (int i = 0; i < dataGrid.Items.Count; i++)
                    {
                        for (int j = 0; j < dataGrid.Columns.Count; j++)
                        {
                            string txt = string.Empty;
                            // A null cell leaves its Excel cell blank, and content other than a
                            // TextBlock or ComboBox is written as an empty string.
                            DataGridCell dc = DataGridHelper.GetCell(dataGrid, i, j);
                            if (dc == null)
                            {
                                continue;
                            }

                            if (dc.Content is TextBlock)
                            {
                                txt = (dc.Content as TextBlock).Text;
                            }
                            if (dc.Content is ComboBox)
                            {
                                txt = (dc.Content as ComboBox).Text;
                            }

                            range.get_Offset(i + 1, j).Cells.Value2 = txt;
                        }
                    }

                    xlApp.ActiveWorkbook.RefreshAll();
                    xlApp.Workbooks.Application.ActiveWorkbook.RefreshAll();
                    // xlExcel8 is the .xls format that matches the dialog's default extension; the
                    // workbook is then closed without saving again.
                    xlBook.SaveAs(path, Excel.XlFileFormat.xlExcel8, Type.Missing, Type.Missing, false, false,
                        Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing);
                    xlBook.Close(false);

                    System.Windows.MessageBox.Show("文件导出成功");
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("导出EXCEL出错", ex);
                // Any failure during the export is logged and its message is shown to the user.
                System.Windows.MessageBox.Show(ex.Message);
            }
            finally
            {
                xlApp.Quit();
            }
        }
    }
}
