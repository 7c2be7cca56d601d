/*
 * Holds one row of the clinical-diagnosis detail list: patient name, date, status and dentist as
 * strings, each raising its change event only on a different value. The date setter normalizes its
 * input to a date-only string.
 */
using GalaSoft.MvvmLight;
using System;

namespace OralSystem.Models
{
    /// <summary>
    /// 信息管理— 临床诊断明细
    /// </summary>
    public class Diagnose_list : CustomModelBase
    {
        /// <summary>
        /// Property names are lowercase with underscores, and the same text is passed to
        /// RaisePropertyChanged, so bindings must use these exact names.
        /// </summary>
        private string _diagnose_patient;
        /// <summary>
        /// 诊断对应的患者姓名
        /// </summary>
        public string diagnose_patient
        {
            get { return _diagnose_patient; }
            set
            {
                if (_diagnose_patient != value)
                {
                    _diagnose_patient = value;
                    RaisePropertyChanged("diagnose_patient");
                }
            }
        }
        private string _diagnose_date;
        /// <summary>
        /// 诊断日期
        /// </summary>
        public string diagnose_date
        {
            get { return _diagnose_date; }
            set
            {
                if (_diagnose_date != value)
                {
                    // Convert.ToDateTime parses the incoming text and only the date part is kept
                    // as yyyy-MM-dd, so any time part is dropped. A null value becomes the minimum
                    // DateTime's date, and text that does not parse throws FormatException before
                    // the field changes.
                    _diagnose_date = Convert.ToDateTime(value).ToString("yyyy-MM-dd");
                    RaisePropertyChanged("diagnose_date");
                }
            }
        }
        private string _diagnose_status;
        /// <summary>
        /// 诊断状态
        /// </summary>
        public string diagnose_status
        {
            get { return _diagnose_status; }
            set
            {
                if (_diagnose_status != value)
                {
                    _diagnose_status = value;
                    RaisePropertyChanged("diagnose_status");
                }
            }
        }
        private string _diagnose_dentist;
        /// <summary>
        /// 诊断医生
        /// </summary>
        public string diagnose_dentist
        {
            get { return _diagnose_dentist; }
            set
            {
                if (_diagnose_dentist != value)
                {
                    _diagnose_dentist = value;
                    RaisePropertyChanged("diagnose_dentist");
                }
            }
        }
    }
}
