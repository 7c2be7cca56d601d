/*
 * Lists prepaid charge records in a date window that starts at one month ago and ends now. The
 * first load runs inside a try that logs failures. Later queries replace PreChargeList with the
 * same call and the current bounds, without that guard.
 */
using GalaSoft.MvvmLight;
using OralSystem.Models;
using OralSystem.Helpers;
using System;
using System.Collections.ObjectModel;
namespace OralSystem.ViewModels
{
    public class Recon_QueryPrechargeVM : BaseDataGridCommandVM 
    {
        /// <summary>
        /// The window starts one month before construction time. AddMonths clamps the day, so on
        /// the 31st it lands on the previous month's last day when that month is shorter.
        /// </summary>
        private DateTime _startTime = DateTime.Now.AddMonths(-1);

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
        /// Because of this initializer, a failed first load leaves an empty list rather than null.
        /// </summary>
        private ObservableCollection<PreChargeModel> _preChargeList = new ObservableCollection<PreChargeModel>();

        public ObservableCollection<PreChargeModel> PreChargeList
        {
            get { return _preChargeList; }
            set 
            {
                _preChargeList = value;
                RaisePropertyChanged("PreChargeList");
            }
        }

        public Recon_QueryPrechargeVM()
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
            // The third argument is null and the last is true in both this call and the query
            // callback.
            PreChargeList = PreChargeHelper.GetDataListFromDB(StartTime, EndTime,null,true);
        }
        protected override void QueryCommandCallback(System.Windows.Window obj)
        {
            base.QueryCommandCallback(obj);
            // The base callback runs before the reload.
            PreChargeList = PreChargeHelper.GetDataListFromDB(StartTime, EndTime, null,true);
        }
    }
}
