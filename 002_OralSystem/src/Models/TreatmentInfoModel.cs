/*
 * Holds one treatment visit row: patient, doctor, visit count and its label, disposal and
 * prescription costs, date strings and a selection flag. Setting TreatNumber rewrites
 * TreatNumberStr, so the visit label follows the count. Its notifying setters have no equality
 * check and raise on every assignment, while ID and the two costs are plain auto-properties
 * without notification.
 */
using GalaSoft.MvvmLight;
using System;

namespace OralSystem.Models
{
    public class TreatmentInfoModel : ObservableObject
    {
        /// <summary>
        /// 主键ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 病人信息
        /// </summary>
        private PatientModel _patient;
        public PatientModel Patient
        {
            get { return _patient; }
            set 
            {
                _patient = value;
                RaisePropertyChanged("Patient");
            }
        }

        /// <summary>
        /// 医师信息
        /// </summary>
        private EmployeeModel _doctor;
        public EmployeeModel Doctor
        {
            get { return _doctor; }
            set 
            { 
                _doctor = value;
                RaisePropertyChanged("Doctor");
            }
        }

        /// <summary>
        /// 就诊次数 int型
        /// </summary>
        private int _treatNumber;
        public int TreatNumber
        {
            get { return _treatNumber; }
            set
            {
                _treatNumber = value;
                // Runs before TreatNumber is raised, so the TreatNumberStr change event fires
                // first.
                SetTreatNumberStr(_treatNumber);
                RaisePropertyChanged("TreatNumber");
            }
        }

        /// <summary>
        /// 就诊次数 字符串型
        /// </summary>
        private string _treatNumberStr="复诊";
        /// <summary>
        /// Starts as "复诊" and keeps that value until TreatNumber is first assigned. A direct
        /// assignment to TreatNumberStr is overwritten on the next TreatNumber change.
        /// </summary>
        public string TreatNumberStr
        {
            get { return _treatNumberStr; }
            set 
            {
                _treatNumberStr = value;
                RaisePropertyChanged("TreatNumberStr");
            }
        }

        /// <summary>
        /// 处置费用
        /// </summary>
        public double DisposalCost { get; set; }

        /// <summary>
        /// 处方费用
        /// </summary>
        public double PrescriptionCost { get; set; }

        /// <summary>
        /// 日期
        /// </summary>
        private string _treatDate=DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// Defaults to today as yyyy-MM-dd but accepts any text unchanged; it is not linked to
        /// TreatDateTime.
        /// </summary>
        public string TreatDate
        {
            get
            {
                    return _treatDate;
            }
            set
            {

                    _treatDate = value;

                    RaisePropertyChanged("TreatDate");
            }
        }

        /// <summary>
        /// 日期——时间
        /// </summary>
        private string _treatDateTime;
        public string TreatDateTime
        {
            get { return _treatDateTime; }
            set 
            {
                _treatDateTime = value;
                RaisePropertyChanged("TreatDateTime");
            }
        }

        private bool _isSelected;
        public bool IsSelectedItem
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelectedItem");              
            }
        }

        private void SetTreatNumberStr(int _treatNumber)
        {
            // Only counts above 1 are follow-ups: 1 gives "初诊", 2 gives "复诊", and 0 or a negative
            // count also gives "初诊".
            if (_treatNumber > 1)
            {
                TreatNumberStr = "复诊";
            }
            else
            {
                TreatNumberStr = "初诊";
            }
        }
    }


}
