/*
 * Shared state for statistics screens: a date range defaulting to the last month, a selected
 * doctor, and a chart data source. All of these notify bindings when set. The range is fixed when
 * the object is built, and the chart source stays null until a subclass assigns it.
 */
using GalaSoft.MvvmLight;
using OralSystem.Models;
using System;
using System.Collections.ObjectModel;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 统计查询功能的基类
    /// </summary>
    public class BaseSatisticsVM : BaseHasEmployeeVM
    {
        #region StartTime
        /// <summary>
        /// Taken when the object is built and keeps the time of day. AddMonths clamps the day to
        /// the shorter month's length, so the start can fall a few days more or less than 30 days
        /// back.
        /// </summary>
        private DateTime _startTime = DateTime.Now.AddMonths(-1);
        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; this.RaisePropertyChanged("StartTime"); }
        }
        #endregion

        #region EndTime
        private DateTime _endTime = DateTime.Now;
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; this.RaisePropertyChanged("EndTime"); }
        }
        #endregion

        #region SelectDoctor
        private EmployeeModel _selectDoctor;

        public EmployeeModel SelectDoctor
        {
            get { return _selectDoctor; }
            set { _selectDoctor = value; this.RaisePropertyChanged("SelectDoctor"); }
        }
        #endregion

        #region BaseChartDataSource
        /// <summary>
        /// Null until a subclass assigns it, so a bound chart has no data at first.
        /// </summary>
        private ObservableCollection<BaseChartDataModel> _baseChartDataSource;
        /// <summary>
        /// Chart控件的数据源
        /// </summary>
        public ObservableCollection<BaseChartDataModel> BaseChartDataSource
        {
            get { return _baseChartDataSource; }
            set { _baseChartDataSource = value; this.RaisePropertyChanged("BaseChartDataSource"); }
        }
        #endregion
    }
}
