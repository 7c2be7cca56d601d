/*
 * Base for the print models: its constructor takes a snapshot of the current patient's base info,
 * the hospital record read by HospitalHelper.GetInfoFromDB and the current time, so each print
 * model shows the state at the moment it is created.
 */
using GalaSoft.MvvmLight;
using OralSystem.Helpers;
using System;

namespace OralSystem.Models
{
   /// <summary>
   /// 打印类基类
   /// </summary>
    class PrintBaseModel:ObservableObject
    {
        private HospitalModel _hospital;
        public HospitalModel Hospital
        {
            get { return _hospital; }
            set
            {
                _hospital = value;
                RaisePropertyChanged("Hospital");
            }
        }
        private PatientBaseInfoModel _patient;
        public PatientBaseInfoModel Patient
        {
            get { return _patient; }
            set
            {
                _patient = value;
                RaisePropertyChanged("Patient");
            }
        }

        public PrintBaseModel()
        {
            // With no current patient, Patient stays null, and templates must cope with that.
            if (PatientHelper.CurrentPatient != null)
            {
                Patient = PatientHelper.CurrentPatient.BaseInfo;
            }
            Hospital = HospitalHelper.GetInfoFromDB();
            DateTimeNowStr = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Set once in the constructor in the format yyyy-MM-dd HH:mm:ss; it raises no change
        /// event.
        /// </summary>
        public string DateTimeNowStr { get; set; }

    }
}
