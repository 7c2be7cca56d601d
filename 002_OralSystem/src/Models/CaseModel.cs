/*
 * Observable holder for a case summary: case number, treatment date as both a DateTime and a short
 * date string, allergy history and visit history. Unlike the models built on CustomModelBase,
 * every setter here raises its notification on each assignment, even when the value is unchanged.
 * TreatDateTime and TreatDateTimeStr are separate fields; both start at the construction-time
 * date, but setting one does not update the other.
 */
using GalaSoft.MvvmLight;
using System;

namespace OralSystem.Models
{
    public class CaseModel : ObservableObject
    {
        /// <summary>
        /// 病历编号
        /// </summary>
        private string caseNumber;
        public string CaseNumber
        {
            get { return caseNumber; }
            set
            {
                caseNumber = value;
                RaisePropertyChanged("CaseNumber");
            }
        }

        /// <summary>
        /// 治疗时间
        /// </summary>
        private DateTime treatDateTime = DateTime.Now;
        public DateTime TreatDateTime
        {
            get { return treatDateTime; }
            set
            {
                treatDateTime = value;
                RaisePropertyChanged("TreatDateTime");
            }
        }
        /// <summary>
        /// ToShortDateString follows the current culture's short date pattern, so this initial text
        /// differs between machines with different regional settings.
        /// </summary>
        private string treatDateTimeStr = DateTime.Now.ToShortDateString();
        public string TreatDateTimeStr
        {
            get { return treatDateTimeStr; }
            set
            {
                treatDateTimeStr = value;
                RaisePropertyChanged("TreatDateTimeStr");
            }
        }

        /// <summary>
        /// 过敏史
        /// </summary>
        private string allergicHistory;
        public string AllergicHistory
        {
            get { return allergicHistory; }
            set
            {
                allergicHistory = value;
                RaisePropertyChanged("AllergicHistory");
            }
        }

        /// <summary>
        /// 就诊史
        /// </summary>
        private string treatHistory;
        public string TreatHistory
        {
            get { return treatHistory; }
            set
            {
                treatHistory = value;
                RaisePropertyChanged("TreatHistory");
            }
        }

        /// <summary>
        /// 设置描述
        /// </summary>
        /// <param name="treatNumber"></param>
        private void SetTreatTimeDesc(int treatNumber)
        {
        }
    }
}
