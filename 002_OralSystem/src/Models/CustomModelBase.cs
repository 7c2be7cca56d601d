/*
 * Common bindable base for the application's models, carrying the hospital code, current patient
 * code and name, patient details, state, remark and registration time. Field initializers run
 * first: they take the hospital code from RequestHelper.HospitalNum and set Remark and
 * RegisterTime to empty strings. The constructor then copies the current patient's code if one is
 * loaded. Every setter notifies unconditionally, so in BaseDataGridModel subclasses any
 * assignment, even of an equal value, sets IsChanged.
 */
using GalaSoft.MvvmLight;
using System;
using OralSystem.Helpers;

namespace OralSystem.Models
{
    /// <summary>
    /// 自定义 Model 基类
    /// </summary>
    public class CustomModelBase : ObservableObject
    {
        /// <summary>
        /// 院区编码
        /// </summary>
        public string HospitalEncode
        {
            get { return hospitalEncode; }
            set { hospitalEncode = value; RaisePropertyChanged("HospitalEncode"); }
        }

        double patientEncode;
        /// <summary>
        /// 患者编码
        /// </summary>
        public double PatientEncode
        {
            get { return patientEncode; }
            set { patientEncode = value; RaisePropertyChanged("PatientEncode"); }
        }

        private string _patientName;
        /// <summary>
        /// 病患姓名
        /// </summary>
        public string PatientName
        {
            get { return _patientName; }
            set { _patientName = value; RaisePropertyChanged("PatientName"); }
        }

        private PatientModel _patientModel;
        /// <summary>
        /// 病患信息
        /// </summary>
        public PatientModel PatientModel
        {
            get { return _patientModel; }
            set { _patientModel = value; RaisePropertyChanged("PatientModel"); }
        }

        string state;
        /// <summary>
        /// 状态
        /// </summary>
        public string State
        {
            get { return state; }
            set { state = value; RaisePropertyChanged("State"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return remark; }
            set { remark = value; RaisePropertyChanged("Remark"); }
        }

        /// <summary>
        /// 挂号时间
        /// </summary>
        public string RegisterTime
        {
            get { return _registerTime; }
            set { _registerTime = value; RaisePropertyChanged("RegisterTime"); }
        }

        /// <summary>
        /// Read once per instance at construction; later changes to RequestHelper.HospitalNum do
        /// not reach existing models.
        /// </summary>
        private string hospitalEncode = RequestHelper.HospitalNum;
        private string remark = string.Empty;
        private string _registerTime = string.Empty;

        public CustomModelBase()
        {
            // Each link is null-checked before GetCurrentPatientID_double is called; when no
            // patient is loaded, PatientEncode stays at 0.
            if (PatientHelper.CurrentTreatInfo != null && PatientHelper.CurrentTreatInfo.Patient != null && PatientHelper.CurrentTreatInfo.Patient.BaseInfo != null)
            {
                // Writes the field directly, so no PatientEncode notification is raised during
                // construction.
                patientEncode = PatientHelper.GetCurrentPatientID_double();
            }
        }
    }
}
