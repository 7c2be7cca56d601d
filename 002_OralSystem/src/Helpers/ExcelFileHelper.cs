/*
 * Reads .xls workbooks through the Jet OLE DB provider and writes them through an Excel instance
 * that each object starts in its constructor and keeps in a field. Reads go from LoadDataFromExcel
 * to OpenExcelConnection and never touch that instance. The insert methods open a file in it,
 * write cells of the first worksheet, save and close it. SaveDataTableToExcel fills a new workbook
 * and saves it, after which the instance is quit and the field cleared; otherwise FinalClear quits
 * it when the object is done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Excel = Microsoft.Office.Interop.Excel;
using System.Windows;
using System.Data;
using System.Data.OleDb;
using System.Reflection;

namespace OralSystem.Helpers
{
    class ExcelFileHelper
    {
        #region 定义

        /// <summary>
        /// The Excel instance behind every write; it is null after SaveExcelApp or FinalClear,
        /// after which writes through this object throw and are caught.
        /// </summary>
        private Excel.Application app;

        #endregion

        #region 加载excel数据到DataSet
        /// <summary>
        /// 从excel加载数据
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public DataSet LoadDataFromExcel(String filePath, String sql)
        {
            DataSet dataSet = new DataSet();

            // When the file is missing or cannot be opened the connection is null; the adapter
            // then fails inside the try, the error is logged and an empty DataSet is returned.
            using (OleDbConnection sqlConn = OpenExcelConnection(filePath))
            {
                try
                {                  
                    OleDbDataAdapter myCommand = new OleDbDataAdapter(sql, sqlConn);
                    // The result table is named table1; GetRowCount reads it back as Tables[0].
                    myCommand.Fill(dataSet, "table1");
                }
                catch (Exception e)
                {
                    LogHelper.CreateLog("加载excel文件失败", e);
                }
            }

            return dataSet;
        }

        /// <summary>
        /// 获取Excel数据库连接
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private OleDbConnection OpenExcelConnection(String filePath)
        {

            // A missing file is reported to the user with a message box before null is returned.
            if (!File.Exists(filePath))
            {
                MessageBox.Show("excel文件不存在");
                return null;
            }

            OleDbConnection sqlConn = null;
            // Jet 4.0 with Excel 8.0 reads the .xls format; HDR=NO makes the first sheet row data
            // rather than column names, and IMEX=1 reads mixed-type columns as text.
            string strConn = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties ='Excel 8.0;HDR = NO;IMEX = 1' ", filePath);

            sqlConn = new OleDbConnection(strConn);
            try
            {
                sqlConn.Open();
            }
            catch (Exception e)
            {
                MessageBox.Show("加载excel文件失败");
                LogHelper.CreateLog("加载excel文件失败", e);
                sqlConn = null;
            }

            return sqlConn;
        }
        #endregion

        #region 将DataTable数据加载到Excel

        /// <summary>
        /// 保存DataTable为excel
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool SaveDataTableToExcel(DataTable dataTable, String filePath)
        {
            try
            {
                // The Excel window becomes visible to the user while the new workbook is filled.
                app.Visible = true;
                Excel.Workbook workbookData = app.Workbooks.Add(true);
                if (workbookData != null)
                {
                    // The table goes into the new workbook's first sheet and is saved only when
                    // filling returns true; the method's own result is false only when an
                    // exception is thrown.
                    if (FillExcelWithDataTable(dataTable, workbookData.Sheets[1] as Excel.Worksheet))
                    {
                        SaveExcelApp(app, filePath);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.CreateLog("导入到excel文件失败", e);
                return false;
            }

            return true;
        }

        private Excel.Workbook CreateExcelWorkbook()
        {
            app.Visible = true;
            Excel.Workbook workbookData = app.Workbooks.Add(true);

            return workbookData;
        }

        private bool FillExcelWithDataTable(DataTable dataTable, Excel.Worksheet worksheet)
        {
            if (dataTable == null || worksheet == null)
            {
                return false;
            }

            // An empty table writes nothing, not even the header row, yet still returns true.
            int rowCount = dataTable.Rows.Count;
            if (rowCount > 0)
            {
                int columnCount = dataTable.Columns.Count;
                for (int j = 0; j < columnCount; j++)
                {
                    // Excel cells are 1-based: column j goes to column j+1, row 1 holds the column
                    // names and data row i goes to row i+2, so 2 rows by 3 columns fill A1:C3.
                    worksheet.Cells[1, j + 1] = dataTable.Columns[j].ColumnName;
                    for (int i = 0; i < rowCount; i++)
                    {
                        // A DBNull value is not null here and is written as its ToString, an empty
                        // string.
                        if (dataTable.Rows[i][j] != null)
                        {
                            worksheet.Cells[i + 2, j + 1] = dataTable.Rows[i][j].ToString();
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 保存excel
        /// </summary>
        /// <param name="app"></param>
        /// <param name="filePath"></param>
        private void SaveExcelApp(Excel.Application app, String filePath)
        {
            if (app != null)
            {
                // Prompts are turned off so the save below does not stop on a dialog. The open
                // workbook (the new one; the insert methods close theirs) is saved as filePath,
                // and Excel quits.
                app.DisplayAlerts = false;
                app.AlertBeforeOverwriting = false;
                foreach (Excel.Workbook wb in app.Workbooks)
                {
                    wb.SaveAs(filePath);
                }

                app.Quit();
                // Clearing the field means this object can save only once; later writes through it
                // fail and FinalClear then does nothing.
                this.app = null;
            }
        }
        #endregion

        #region 向excel文件插入

        /// <summary>
        /// 向excel文件中插入行
        /// </summary>
        /// <param name="text"></param>
        /// <param name="fileDirectory"></param>
        /// <param name="fileName"></param>
        /// <param name="row"></param>
        /// <param name="column"></param>
        public Boolean InsertCellToExcel(String text, string fileDirectory, string fileName, int row, int column)
        {
            // The directory and name are joined with no separator added, so fileDirectory must end
            // with one.
            return InsertCellToExcel(text, fileDirectory + fileName, row, column);
        }

        /// <summary>
        /// 向excel文件中插入一行
        /// </summary>
        /// <param name="text"></param>
        /// <param name="filePath"></param>
        /// <param name="row"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        public Boolean InsertCellToExcel(String text, String filePath, int row, int column)
        {
            if (!File.Exists(filePath))
                return false;

            try
            {
                // The file opens writable, since ReadOnly is false, and the seventh argument
                // ignores the file's read-only recommendation.
                Excel.Workbook workbook = app.Workbooks.Open(filePath, Type.Missing, false, Type.Missing, Type.Missing,
                    Type.Missing, true, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing);

                Excel.Worksheet worksheet = workbook.Worksheets[1] as Excel.Worksheet;
                // row and column are 1-based Excel indexes in the first worksheet; any old cell
                // value is overwritten.
                worksheet.Cells[row, column] = text;

                // Save then Close keeps the shared instance free of open workbooks between calls.
                workbook.Save();
                workbook.Close();
            }
            catch (Exception e)
            {
                LogHelper.CreateLog("向excel指定位置插入数据出错", e);

                return false;
            }

            return true;
        }

        /// <summary>
        /// 向excel文件中插入一行
        /// </summary>
        /// <param name="textList"></param>
        /// <param name="filePath"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public Boolean InsertRowToExcel(List<string> textList, String filePath, int row)
        {
            if (!File.Exists(filePath))
                return false;

            try
            {               
                
                Excel.Workbook workbook = app.Workbooks.Open(filePath, Type.Missing, false, Type.Missing, Type.Missing,
                    Type.Missing, true, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing);

                // A read-only open only shows a message box; the writes and Save are still
                // attempted, and a failing Save ends in the catch.
                if (workbook.ReadOnly)
                {
                    MessageBox.Show("readonly");
                }
                
                Excel.Worksheet worksheet = workbook.Worksheets[1] as Excel.Worksheet;

                for (int i = 0; i < textList.Count; i++)
                {
                    // Items go left to right from column A of the given 1-based row: three items
                    // fill A, B and C.
                    worksheet.Cells[row, i + 1] = textList[i];
                }

                workbook.Save();
                workbook.Close();                
            }
            catch (Exception e)
            {
                LogHelper.CreateLog("向excel指定位置插入数据出错", e);

                return false;
            }

            return true;
        }

        #endregion



        /// <summary>
        /// 获得excel文件行数，文件的表里第一列至少一行有数据
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public int GetRowCount(String filePath)
        {
            // Sheet1$ names the worksheet called Sheet1; with HDR=NO the first row is counted like
            // any other.
            String sql = "select count(*) from [Sheet1$] ";
            DataSet ds = LoadDataFromExcel(filePath, sql);
            // A failed load leaves no table in the DataSet, giving 0.
            if (ds != null && ds.Tables.Count > 0)
            {
                String count = ds.Tables[0].Rows[0][0].ToString();
                return int.Parse(count);
            }

            return 0;
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void FinalClear()
        {
            // Quits the Excel instance unless a save has already done so and cleared the field.
            if (app != null)
            {
                app.Quit();
                app = null;
            }
        }

        public ExcelFileHelper()
        {
            // Excel starts hidden with alerts and overwrite prompts off, so saving over an
            // existing file does not stop on a dialog.
            Excel.Application excelApp = new Microsoft.Office.Interop.Excel.Application();
            excelApp.Visible = false;
            excelApp.DisplayAlerts = false;
            excelApp.AlertBeforeOverwriting = false;

            app = excelApp;
        }
    }
}
