/*
 * Lists the expense records of one cashier over the inherited date range. Construction loads the
 * cashier list, selects its first entry and then queries. Each later query repeats the lookup with
 * the current selection and is skipped while no cashier is selected.
 */
using OralSystem.Models;
using OralSystem.Helpers;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using MVVM.ViewBaseHelper;
using MVVM.Commands;
using System.Windows;

namespace OralSystem.ViewModels
{
    public class Recon_QueryExpenseVM : BaseSatisticsVM 
    {
        private ObservableCollection<ExpendModel> infolList;

        public ObservableCollection<ExpendModel> InfoList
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
        /// <summary>
        /// The filter holds an EmployeeModel, and its ID is what the query sends.
        /// </summary>
        private EmployeeModel _selectCashier;

        public EmployeeModel SelectCashier
        {
            get { return _selectCashier; }
            set 
            {
                _selectCashier = value;
                RaisePropertyChanged("SelectCashier");
            }
        }

        public Recon_QueryExpenseVM()
        {
            //如果有导出权限，显示导出按钮
            CanExportExccel = AuthorityHelper.ValidateAuthorityNoPrompt("导出统计的Excel");
            InitDataSource();
        }

        private void InitDataSource()
        {
            InitCashierList();
            InitInfoList();
        }

        private void InitCashierList()
        {
            // The first entry becomes the selection, so the list must be non-null and non-empty
            // here, or the indexing throws.
            CashierList = EmployeeHelper.GetCashierList(true,false);
            SelectCashier = CashierList[0];
        }
        private void InitInfoList()
        {
            if (SelectCashier != null)
            {
                // The cashier is passed as its ID string. InfoList stays null until a query runs
                // with a cashier selected.
                InfoList = ExpendHelper.QueryDataList_info(StartTime, EndTime, SelectCashier.ID.ToString());
            }
        }
        protected override void QueryCommandCallback(Window obj)
        {
            InitInfoList();
        }

    }
}
