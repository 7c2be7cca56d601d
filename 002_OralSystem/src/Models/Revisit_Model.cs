/*
 * Holds one follow-up visit record: ID, status, patient name, executor and dentist as
 * EmployeeModel objects, content, result and two date strings. Every setter raises its change
 * event only when the value differs. Both date properties start at today's date as yyyy-MM-dd and
 * normalize any assigned text to the same format through Convert.ToDateTime.
 */
using GalaSoft.MvvmLight;
using System;

namespace OralSystem.Models
{
    /// <summary>
    /// 信息管理— 回访
    /// </summary>
    public class Revisit_Model : CustomModelBase
    {
        /// <summary>
        /// Held as a double and compared exactly.
        /// </summary>
        private double _revisitID;
        public double RevisitID
        {
            get { return _revisitID; }
            set
            {
                if (_revisitID != value)
                {
                    _revisitID = value;
                    RaisePropertyChanged("RevisitID");
                }
            }
        }
        /// <summary>
        /// Names are lowercase with underscores and are passed to RaisePropertyChanged as the same
        /// text, so bindings must match them exactly.
        /// </summary>
        private string _revisit_status;
        /// <summary>
        /// 回访状态
        /// </summary>
        public string revisit_status
        {
            get { return _revisit_status; }
            set
            {
                if (_revisit_status != value)
                {
                    _revisit_status = value;
                    RaisePropertyChanged("revisit_status");
                }
            }
        }
        private string _revisit_patient;
        /// <summary>
        /// 回访的患者姓名
        /// </summary>
        public string revisit_patient
        {
            get { return _revisit_patient; }
            set
            {
                if (_revisit_patient != value)
                {
                    _revisit_patient = value;
                    RaisePropertyChanged("revisit_patient");
                }
            }
        }
        /// <summary>
        /// No default employee, unlike the dates: executor and dentist stay null until assigned.
        /// </summary>
        private EmployeeModel _revisit_executor;
        /// <summary>
        /// 回访的执行人
        /// </summary>
        public EmployeeModel revisit_executor
        {
            get { return _revisit_executor; }
            set
            {
                if (_revisit_executor != value)
                {
                    _revisit_executor = value;
                    RaisePropertyChanged("revisit_executor");
                }
            }
        }

        private string _revisit_date = DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// 回访时间
        /// </summary>
        public string revisit_date
        {
            get { return _revisit_date; }
            set
            {
                if (_revisit_date != value)
                {
                    // Any time part is dropped, so reading back gives only the date. A null value
                    // turns into the minimum DateTime's date, and text that does not parse throws
                    // FormatException before the field changes.
                    _revisit_date = Convert.ToDateTime(value).ToString("yyyy-MM-dd");
                    RaisePropertyChanged("revisit_date");
                }
            }
        }

        private string _revisit_content;
        /// <summary>
        /// 回访内容
        /// </summary>
        public string revisit_content
        {
            get { return _revisit_content; }
            set
            {
                if (_revisit_content != value)
                {
                    _revisit_content = value;
                    RaisePropertyChanged("revisit_content");
                }
            }
        }
        /// <summary>
        /// Free text stored as given, separate from revisit_content.
        /// </summary>
        private string _revisit_result;
        /// <summary>
        /// 回访结果
        /// </summary>
        public string revisit_result
        {
            get { return _revisit_result; }
            set
            {
                if (_revisit_result != value)
                {
                    _revisit_result = value;
                    RaisePropertyChanged("revisit_result");
                }
            }
        }
        /// <summary>
        /// Separate from revisit_executor; setting one never changes the other.
        /// </summary>
        private EmployeeModel _revisit_dentist;
        /// <summary>
        /// 回访医生
        /// </summary>
        public EmployeeModel revisit_dentist
        {
            get { return _revisit_dentist; }
            set
            {
                if (_revisit_dentist != value)
                {
                    _revisit_dentist = value;
                    RaisePropertyChanged("revisit_dentist");
                }
            }
        }
        /// <summary>
        /// A second date with the same defaulting and normalizing rules as revisit_date. The two
        /// are kept independently, and neither setter touches the other.
        /// </summary>
        private string _revisit_date_r = DateTime.Now.ToString("yyyy-MM-dd");
        public string revisit_date_r
        {
            get { return _revisit_date_r; }
            set
            {
                if (_revisit_date_r != value)
                {
                    _revisit_date_r = Convert.ToDateTime(value).ToString("yyyy-MM-dd");
                    RaisePropertyChanged("revisit_date_r");
                }
            }
        }
    }
}
