/*
 * Loads clinic reconciliation rows for a date range into InfoList, once at construction and again
 * on each query. StartTime and EndTime both start at DateTime.Now before the first load.
 */
using GalaSoft.MvvmLight;
using OralSystem.Helpers;
using OralSystem.Models;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace OralSystem.ViewModels
{
    public class ClinicReconciliationVM : BaseSatisticsVM 
    {
        #region variable
        private ObservableCollection<ClinicReconciliationModel> infolList;

        public ObservableCollection<ClinicReconciliationModel> InfoList
        {
            get
            {
                return infolList;
            }
            set
            {
                infolList = value;
                RaisePropertyChanged("InfoList");
            }
        }

        #endregion
        public ClinicReconciliationVM()
        {
            //如果有导出权限，显示导出按钮
            CanExportExccel = AuthorityHelper.ValidateAuthorityNoPrompt("导出统计的Excel");
            StartTime = DateTime.Now;
            EndTime = DateTime.Now;
            InitDataSource();
        }

        private void InitDataSource()
        {
            InitInfoList(); 
        }
        private void InitInfoList()
        {
            // Each call replaces the whole collection, so the setter's change notice rebinds the
            // view.
            InfoList = ReconciliationHelper.GetReconciliation(StartTime, EndTime);   
        }
        protected override void QueryCommandCallback(System.Windows.Window obj)
        {
            // Each query re-reads the data using the StartTime and EndTime values the view
            // currently holds.
            InitInfoList();
        }
        
        
    }
}
