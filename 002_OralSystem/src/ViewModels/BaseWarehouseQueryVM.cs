/*
 * Shared date range for warehouse in and out queries: it defaults from one month ago to the moment
 * of construction, and both ends notify bindings when changed.
 */
using GalaSoft.MvvmLight.Messaging;
using OralSystem.Helpers;
using OralSystem.Models;
using System;
using System.Windows;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 出入库查询分析基类
    /// </summary>
    public class BaseWarehouseQueryVM : BaseCommandVM_CRUD
    {
        #region StartTime
        /// <summary>
        /// Taken when the object is built, including the time of day; AddMonths clamps the day when
        /// the previous month is shorter.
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
            set
            {
                _endTime = value;
                this.RaisePropertyChanged("EndTime");
            }
        }
        #endregion

    }
}
