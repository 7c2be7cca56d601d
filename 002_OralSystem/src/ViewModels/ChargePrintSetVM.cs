/*
 * Edits the printer and page count used for charge printing, stored under the subject "charge" in
 * the printsetting table of the SQLite config database. Loading starts from the system default
 * printer and one page, and a stored row overrides both. Saving updates that row or inserts one,
 * closes the window, then makes the chosen printer the Windows default.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Printing;
using System.Windows;
using MVVM.ViewBaseHelper;
using OralSystem.Helpers;
using OralSystem.Models;
using SqlConstructor;

namespace OralSystem.ViewModels
{
    public class ChargePrintSetVM : BaseCommandVM_CRUD
    {


        #region 属性

        private ChargePrintSetModel _selectModel;
        /// <summary>
        /// Local print queues offered for selection, filled once at construction.
        /// </summary>
        public List<PrintQueue> PrinterList { get; set; }

        public ChargePrintSetModel SelectModel
        {
            get { return _selectModel; }
            set
            {
                _selectModel = value;
                RaisePropertyChanged("SelectModel");
            }
        }

        #endregion

        #region 初始化
        public ChargePrintSetVM()
        {
            InitDataSource();
        }

        void InitDataSource()
        {
            PrinterList = WindowSysPrinterHelper.GetLocalPrinters();
            SelectModel = InitSelectModel();
        }

        ChargePrintSetModel InitSelectModel()
        {
            var model = new ChargePrintSetModel()
            {
                Printer = WindowSysPrinterHelper.GetDefaultPrinterName(),
                PageCount = 1
            };
            var helper = new Sqlite3Helper(SoyaAppConfig.ConfigDBFilePath);
            string sql = string.Format("select * from printsetting where subject = '{0}'", "charge");
            DataTable result = helper.GetDataTable(sql, null);
            if (result != null && result.Rows.Count > 0)
            {
                // If several rows match, the last one read wins.
                foreach (DataRow r in result.Rows)
                {
                    model = new ChargePrintSetModel()
                    {
                        Printer = r["printer"].ToString(),
                        PageCount = Convert.ToInt32(r["pagecount"].ToString())
                    };
                }
            }
            return model;
        }
        #endregion

        /// <summary>
        /// The setting is written and the window closed before the system default printer is
        /// changed.
        /// </summary>
        protected override void SaveCommandCallback(FrameworkElement obj)
        {
            UpdateSoyaConfig();
            (obj as Window).Close();
            SetPrinter();
        }

        void SetPrinter()
        {
            WindowSysPrinterHelper.SetDefaultPrinter(SelectModel.Printer);
        }


        /// <summary>
        /// 更新参数配置
        /// </summary>
        void UpdateSoyaConfig()
        {
            var helper = new Sqlite3Helper(SoyaAppConfig.ConfigDBFilePath);
            // Null becomes empty, and single quotes are doubled so a quote in the name stays
            // inside the SQL string literal.
            string printer = (SelectModel.Printer ?? string.Empty).Replace("'", "''");
            string sql = string.Format("select count(*) from printsetting where subject = '{0}'", "charge");
            // The count decides between updating the existing row and inserting a first one.
            int resultCount = Convert.ToInt32(helper.GetScalar(sql, null).ToString());
            if (resultCount > 0)
            {
                sql = string.Format("update  printsetting set printer = '{1}' ,pagecount ={2} where subject = '{0}'", "charge", printer, SelectModel.PageCount);
                helper.ExecuteNonQuery(sql, null);
            }
            else
            {
                // The values are positional, so they follow the table's column order, and the
                // fourth column is given an empty string.
                sql = string.Format("insert into  printsetting  values ('{0}','{1}',{2},'')", "charge", printer, SelectModel.PageCount);
                helper.ExecuteNonQuery(sql, null);
            }
        }
    }
}
