/*
 * Lists the final prepaid balance per entry, filtered by a name-or-phone text. The data loads once
 * at construction and again on each query. Only the construction load sits inside a try that logs
 * failures, so an exception thrown during a query is not caught here.
 */
using GalaSoft.MvvmLight;
using OralSystem.Helpers;
using OralSystem.Models;
using System;
using System.Collections.ObjectModel;

namespace OralSystem.ViewModels
{
    public class Recon_PrechargeBalanceVM : BaseDataGridCommandVM 
    {
        /// <summary>
        /// Because of this initializer, a failed first load leaves an empty collection rather than
        /// null.
        /// </summary>
        private ObservableCollection<PreChargeModel> _preChargeList = new ObservableCollection<PreChargeModel>();

        public ObservableCollection<PreChargeModel> PreChargeList
        {
            get 
            {
                return _preChargeList;
            }
            set
            {
                _preChargeList = value;
                RaisePropertyChanged("PreChargeList");
            }
        }
        /// <summary>
        /// The filter starts as string.Empty, not null, and the first load passes that value.
        /// </summary>
        private string _selectNameOrPhone = string.Empty;

        public string SelectNameOrPhone
        {
            get { return _selectNameOrPhone; }
            set 
            {
                _selectNameOrPhone = value;
                RaisePropertyChanged("SelectNameOrPhone");
            }
        }

        public Recon_PrechargeBalanceVM()
        {
            //如果有导出权限，显示导出按钮
            CanExportExccel = AuthorityHelper.ValidateAuthorityNoPrompt("导出统计的Excel");
            InitDataSource();
        }

        private void InitDataSource()
        {
            try
            {
                InitChargeList();
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("统计收费出错", ex);
            }
        }
        private void InitChargeList()
        {
            PreChargeList = PreChargeHelper.GetFinallyBalance_All(SelectNameOrPhone);
        }
        protected override void QueryCommandCallback(System.Windows.Window obj)
        {
            base.QueryCommandCallback(obj);
            // This repeats InitChargeList's call, but outside any try.
            PreChargeList = PreChargeHelper.GetFinallyBalance_All(SelectNameOrPhone);
        }
    }
}
