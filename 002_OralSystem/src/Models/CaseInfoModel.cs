/*
 * Holds one case entry for binding in the case add and edit windows: an encode, a time string, the
 * doctor and nurse as EmployeeModel objects, a treatment type and a set of free-text clinical
 * sections. Every property except CaseTime stores its value and raises a change notification only
 * when the new value differs from the stored one, so setting the same value twice notifies once.
 * CaseTime is a plain auto-property and announces nothing when changed. AddCaseInfoVM fills a new
 * instance from the current treatment info, and AddCaseInfoVM and EditCaseInfoVM pass their
 * CurrentInfoModel to CaseHelper to insert or update it.
 */
using GalaSoft.MvvmLight;
using OralSystem.Helpers;

namespace OralSystem.Models
{
    public class CaseInfoModel : CustomModelBase
    {
        /// <summary>
        /// 病历编号
        /// </summary>
        private string _caseEncode;
        public string CaseEncode
        {
            get { return _caseEncode; }
            set
            {
                // String != compares by value, so retyping identical text raises no event, while
                // null and an empty string still count as different values.
                if (_caseEncode != value)
                {
                    _caseEncode = value;
                    // The literal name must match the property name exactly or bound views will
                    // not refresh, so renaming a property needs its string renamed as well; the
                    // same holds for every setter below.
                    RaisePropertyChanged("CaseEncode");
                }
            }
        }

        /// <summary>
        /// 字符串表示
        /// </summary>
        public string CaseTime { get; set; }
       
        /// <summary>
        /// 实例表示
        /// </summary>
        private EmployeeModel doctor;
        /// <summary>
        /// Stores an EmployeeModel object rather than a name or id; AddCaseInfoVM seeds it from the
        /// current treatment info's Doctor.
        /// </summary>
        public EmployeeModel Doctor
        {
            get { return doctor; }
            set
            {
                if (doctor != value)
                {
                    doctor = value;
                    RaisePropertyChanged("Doctor");
                }
            }
        }

        private EmployeeModel nurse;
        /// <summary>
        /// AddCaseInfoVM seeds this with EmployeeHelper.GetInitSelectedEmployee() when it creates
        /// the model.
        /// </summary>
        public EmployeeModel Nurse
        {
            get { return nurse; }
            set
            {
                if (nurse != value)
                {
                    nurse = value;
                    RaisePropertyChanged("Nurse");
                }
            }
        }

        /// <summary>
        /// Starts with a fixed default text, which AddCaseInfoVM replaces with the current
        /// treatment's TreatNumberStr when treatment info exists.
        /// </summary>
        private string treatmentType = "初诊";
        public string TreatmentType
        {
            get { return treatmentType; }
            set
            {
                if (treatmentType != value)
                {
                    treatmentType = value;
                    RaisePropertyChanged("TreatmentType");
                }
            }
        }

        private string _description;
        /// <summary>
        /// Has no summary of its own; like the clinical sections after it, it is free text that
        /// starts as null.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    RaisePropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// 现病史
        /// </summary>
        private string _sicknessHistory_Now;
        /// <summary>
        /// This and each clinical text section after it start as null, not as an empty string,
        /// until a value is set.
        /// </summary>
        public string SicknessHistory_Now
        {
            get { return _sicknessHistory_Now; }
            set
            {
                if (_sicknessHistory_Now != value)
                {
                    _sicknessHistory_Now = value;
                    RaisePropertyChanged("SicknessHistory_Now");
                }
            }
        }

        /// <summary>
        /// 既往史
        /// </summary>
        private string _sicknessHistory_Previous;
        public string SicknessHistory_Previous
        {
            get { return _sicknessHistory_Previous; }
            set
            {
                if (_sicknessHistory_Previous != value)
                {
                    _sicknessHistory_Previous = value;
                    RaisePropertyChanged("SicknessHistory_Previous");
                }
            }
        }

        /// <summary>
        /// 检查
        /// </summary>
        private string _examination;
        public string Examination
        {
            get { return _examination; }
            set
            {
                if (_examination != value)
                {
                    _examination = value;
                    RaisePropertyChanged("Examination");
                }
            }
        }

        /// <summary>
        /// 辅助检查
        /// </summary>
        private string _auxiliaryExamination;
        public string AuxiliaryExamination
        {
            get { return _auxiliaryExamination; }
            set
            {
                if (_auxiliaryExamination != value)
                {
                    _auxiliaryExamination = value;
                    RaisePropertyChanged("AuxiliaryExamination");
                }
            }
        }

        /// <summary>
        /// 诊断
        /// </summary>
        private string _diagnose;
        public string Diagnose
        {
            get { return _diagnose; }
            set
            {
                if (_diagnose != value)
                {
                    _diagnose = value;
                    RaisePropertyChanged("Diagnose");
                }
            }
        }

        /// <summary>
        /// 治疗方案
        /// </summary>
        private string _treatmentProtocols;
        public string TreatmentProtocols
        {
            get { return _treatmentProtocols; }
            set
            {
                if (_treatmentProtocols != value)
                {
                    _treatmentProtocols = value;
                    RaisePropertyChanged("TreatmentProtocols");
                }
            }
        }

        /// <summary>
        /// 治疗
        /// </summary>
        private string _treatment;
        public string Treatment
        {
            get { return _treatment; }
            set
            {
                if (_treatment != value)
                {
                    _treatment = value;
                    RaisePropertyChanged("Treatment");
                }
            }
        }

        /// <summary>
        /// 医嘱
        /// </summary>
        private string _doctorAdvice;
        /// <summary>
        /// Last of the clinical sections, with the same compare, store and notify order as the ones
        /// above.
        /// </summary>
        public string DoctorAdvice
        {
            get { return _doctorAdvice; }
            set
            {
                if (_doctorAdvice != value)
                {
                    _doctorAdvice = value;
                    RaisePropertyChanged("DoctorAdvice");
                }
            }
        }
    }
}
