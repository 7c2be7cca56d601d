/*
 * Queries charge orders between StartTime and EndTime, filtered by a doctor name and a cashier
 * name chosen from string lists. Construction fills both name lists and then runs the first query
 * inside one try. A failure in any step is logged and the remaining steps are skipped. Each later
 * query replaces ChargeList using the current filters.
 */
using GalaSoft.MvvmLight;
using OralSystem.Helpers;
using OralSystem.Models;
using System;
using System.Collections.ObjectModel;

namespace OralSystem.ViewModels
{
    public class Recon_QueryChargeOrderVM : BaseDataGridCommandVM 
    {
        /// <summary>
        /// Both bounds start at DateTime.Now, taken when the fields are initialized, and the first
        /// query uses them unchanged.
        /// </summary>
        private DateTime _startTime = DateTime.Now;

        public DateTime StartTime
        {
            get { return _startTime; }
            set 
            {
                _startTime = value;
                RaisePropertyChanged("StartTime");
            }
        }
        private DateTime _endTime = DateTime.Now;

        public DateTime EndTime
        {
            get { return _endTime; }
            set 
            {
                _endTime = value;
                RaisePropertyChanged("EndTime");
            }
        }
        /// <summary>
        /// This field has no initializer, so ChargeList stays null until a query succeeds.
        /// </summary>
        private ObservableCollection<ChargeModel> _chargeList;

        public ObservableCollection<ChargeModel> ChargeList
        {
            get { return _chargeList; }
            set 
            {
                _chargeList = value;
                RaisePropertyChanged("ChargeList");
            }
        }

        /// <summary>
        /// The filter starts as "全部" and is passed to ChargeHelper as the name text itself, not as
        /// an ID.
        /// </summary>
        private string _selectDoctorName = "全部";

        public string SelectDoctorName
        {
            get { return _selectDoctorName; }
            set 
            {
                _selectDoctorName = value;
                RaisePropertyChanged("SelectDoctorName");
            }
        }
        /// <summary>
        /// The cashier filter works like the doctor filter: it is a name string that starts as
        /// "全部".
        /// </summary>
        private string  _selectCashier="全部";

        public string  SelectCashier
        {
            get { return _selectCashier; }
            set 
            {
                _selectCashier = value;
                RaisePropertyChanged("SelectCashier");
            }
        }


        private ObservableCollection<string> doctorNameList = new ObservableCollection<string>();

        /// <summary>
        /// This setter raises no change notice, and neither does CashierList's; InitEmployee
        /// replaces both lists during construction.
        /// </summary>
        public ObservableCollection<string> DoctorNameList
        {
            get { return doctorNameList; }
            set { doctorNameList = value; }
        }
        private ObservableCollection<string> cashierList = new ObservableCollection<string>();

        public ObservableCollection<string> CashierList
        {
            get { return cashierList; }
            set { cashierList = value; }
        }

        public Recon_QueryChargeOrderVM()
        {
            //如果有导出权限，显示导出按钮
            CanExportExccel = AuthorityHelper.ValidateAuthorityNoPrompt("导出统计的Excel");
            InitDataSource();
        }


        private void InitDataSource()
        {
            try
            {
                // InitEmployee runs first, and if it throws, InitChargeList is skipped and
                // ChargeList stays null.
                InitEmployee();
                InitChargeList(); 
            }
             catch(Exception ex)
             {
                 LogHelper.CreateLog("统计收费出错",ex);
             }
        }
        private void InitChargeList()
        {
            // The third argument is null and the last two are fixed at 0.0 and true; the query
            // callback passes the same values.
            ChargeList = ChargeHelper.GetDataListFromDB(StartTime, EndTime,null, SelectDoctorName,SelectCashier,0.0,true);
        }
        private void InitEmployee()
        {
            CashierList = EmployeeHelper.GetCashierNameList(true);
            DoctorNameList = EmployeeHelper.GetDoctorNameList(true);
        }
        protected override void QueryCommandCallback(System.Windows.Window obj)
        {
            base.QueryCommandCallback(obj);
            // Unlike the construction load, this call is not wrapped in a try.
            ChargeList = ChargeHelper.GetDataListFromDB(StartTime, EndTime,null, SelectDoctorName, SelectCashier,0.0,true);
        }
    }
}
