/*
 * Holds one reservation for binding, with the lower-case property names kept as they stand. The
 * date and times are normalized as they are set: reservation_date is parsed with
 * Convert.ToDateTime and stored as yyyy-MM-dd, the start and end times go through
 * DateTimeHelper.ChangeDTStrToTimeStr, and either time change rebuilds reservation_timeframe as
 * start--end. A new instance starts with the construction day as its date and the current time of
 * day in both time fields. CanExcute is an extra flag kept apart from the reservation fields.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using OralSystem.Helpers;

namespace OralSystem.Models
{
    public class Reservation_Model : CustomModelBase
    {

        #region 字段
        private string _reservation_model;
        private long _reservation_id;
        private string _reservation_patient;
        private string _reservation_sex;
        /// <summary>
        /// reservation_timeframe is not built from these initial values and stays null until a
        /// start or end time is set.
        /// </summary>
        private string _reservation_date = System.DateTime.Now.ToString("yyyy-MM-dd");
        private string _reservation_time_start = System.DateTime.Now.ToString("HH:mm:ss");
        private string _reservation_time_end = System.DateTime.Now.ToString("HH:mm:ss");
        private string _reservation_timeframe;
        private string _reservation_status;
        private EmployeeModel _reservation_dentist;
        private string _reservation_event;
        private string _reservation_phone;
        private string _reservation_remark;
        #endregion

        #region 属性
        public string reservation_model
        {
            get { return _reservation_model; }
            set
            {
                if (_reservation_model != value)
                {
                    _reservation_model = value;
                    RaisePropertyChanged("reservation_model");
                }
            }
        }
        public long reservation_id
        {
            get { return _reservation_id; }
            set
            {
                if (_reservation_id != value)
                {
                    _reservation_id = value;
                    RaisePropertyChanged("reservation_id");
                }
            }
        }
        public string reservation_patient
        {
            get { return _reservation_patient; }
            set
            {
                if (_reservation_patient != value)
                {
                    _reservation_patient = value;
                    RaisePropertyChanged("reservation_patient");
                }
            }
        }
        public string reservation_sex
        {
            get { return _reservation_sex; }
            set
            {
                if (_reservation_sex != value)
                {
                    _reservation_sex = value;
                    RaisePropertyChanged("reservation_sex");
                }
            }
        }
        public string reservation_date
        {
            get { return _reservation_date; }
            set
            {
                // The guard compares the raw input with the stored normalized text, so an input
                // that differs only in format still passes and is stored normalized.
                if (_reservation_date != value)
                {
                    // Convert.ToDateTime throws FormatException on unparseable text, leaving the
                    // stored date unchanged, and a null value gives DateTime.MinValue, stored as
                    // that date; input with a time part is cut to its date.
                    _reservation_date = System.Convert.ToDateTime(value).ToString("yyyy-MM-dd");
                    RaisePropertyChanged("reservation_date");
                }
            }
        }
        public string reservation_time_start
        {
            get { return _reservation_time_start; }
            set
            {
                if (_reservation_time_start != value)
                {
                    _reservation_time_start = DateTimeHelper.ChangeDTStrToTimeStr(value);
                    // Built from both getters after the store, so it uses the new start and the
                    // current end; it raises reservation_timeframe before reservation_time_start
                    // notifies. For example, start stored as 09:00:00 and end as 09:30:00 give
                    // 09:00:00--09:30:00.
                    reservation_timeframe = string.Format("{0}--{1}", reservation_time_start, reservation_time_end);
                    RaisePropertyChanged("reservation_time_start");
                }
            }
        }
        public string reservation_time_end
        {
            get { return _reservation_time_end; }
            set
            {
                if (_reservation_time_end != value)
                {
                    _reservation_time_end = DateTimeHelper.ChangeDTStrToTimeStr(value);
                    // Mirrors the start setter, so the timeframe always reflects the latest stored
                    // start and end.
                    reservation_timeframe = string.Format("{0}--{1}", reservation_time_start, reservation_time_end);
                    RaisePropertyChanged("reservation_time_end");
                }
            }
        }
        /// <summary>
        /// Can also be set directly, but a later start or end change overwrites it.
        /// </summary>
        public string reservation_timeframe
        {
            get { return _reservation_timeframe; }
            set
            {
                if (_reservation_timeframe != value)
                {
                    _reservation_timeframe = value;
                    RaisePropertyChanged("reservation_timeframe");
                }
            }
        }
        public string reservation_status
        {
            get { return _reservation_status; }
            set
            {
                if (_reservation_status != value)
                {
                    _reservation_status = value;
                    RaisePropertyChanged("reservation_status");
                }
            }
        }
        /// <summary>
        /// Stores an EmployeeModel object; the guard compares with !=, as the other setters do.
        /// </summary>
        public EmployeeModel reservation_dentist
        {
            get { return _reservation_dentist; }
            set
            {
                if (_reservation_dentist != value)
                {
                    _reservation_dentist = value;
                    RaisePropertyChanged("reservation_dentist");
                }
            }
        }
        public string reservation_event
        {
            get { return _reservation_event; }
            set
            {
                if (_reservation_event != value)
                {
                    _reservation_event = value;
                    RaisePropertyChanged("reservation_event");
                }
            }
        }
        public string reservation_phone
        {
            get { return _reservation_phone; }
            set
            {
                if (_reservation_phone != value)
                {
                    _reservation_phone = value;
                    RaisePropertyChanged("reservation_phone");
                }
            }
        }
        public string reservation_remark
        {
            get { return _reservation_remark; }
            set
            {
                if (_reservation_remark != value)
                {
                    _reservation_remark = value;
                    RaisePropertyChanged("reservation_remark");
                }
            }
        }
        #endregion

        #region 附加字段
        private bool canExcute;
        public bool CanExcute
        {
            get { return canExcute; }
            set
            {
                // No equality guard, so the flag notifies on every assignment.
                canExcute = value;
                RaisePropertyChanged("CanExcute");
            }
        }
        #endregion
    }
}
