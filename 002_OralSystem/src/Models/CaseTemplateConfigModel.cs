/*
 * Holds one case-record template as an editable grid row: numeric code, first- and second-level
 * category names, template name and the clinical text sections. The template tree holds these
 * objects under its second-level nodes. Renaming a first-level node in OneLevelTreeView rewrites
 * OneType on each of them, which dirties them through IsChanged. String setters compare ordinally
 * before notifying, so only real edits count.
 */
namespace OralSystem.Models
{
    /// <summary>
    /// Derives from BaseDataGridModel, so each raised notification (but IsSelected's) marks the
    /// template as changed through IsChanged.
    /// </summary>
    public class CaseTemplateConfigModel : BaseDataGridModel
    {
        /// <summary>
        /// A double code: != compares exactly, so any difference counts as an edit. The inherited
        /// CustomModelBase properties, such as PatientName, State and Remark, notify on each
        /// assignment without a check, so setting them also marks the template changed.
        /// </summary>
        private double _templateID;
        /// <summary>
        /// 病历模板编码
        /// </summary>
        public double TemplateID
        {
            get
            {
                return _templateID;
            }
            set
            {
                if (_templateID != value)
                {
                    _templateID = value;
                    RaisePropertyChanged("TemplateID");
                }
            }
        }

        /// <summary>
        /// OneLevelTreeView.OnOneLevelNameChanged keeps this equal to the owning first-level node's
        /// name; nothing in this class copies an edit made here back to the tree.
        /// </summary>
        private string _oneType;
        /// <summary>
        /// 一级类别
        /// </summary>
        public string OneType
        {
            get
            {
                return _oneType;
            }
            set
            {
                // A template whose OneType already matches a propagated name raises nothing and
                // stays clean.
                if (_oneType != value)
                {
                    _oneType = value;
                    RaisePropertyChanged("OneType");
                }
            }
        }

        private string _twoType;
        /// <summary>
        /// 二级类别
        /// </summary>
        public string TwoType
        {
            get
            {
                return _twoType;
            }
            set
            {
                if (_twoType != value)
                {
                    _twoType = value;
                    RaisePropertyChanged("TwoType");
                }
            }
        }

        /// <summary>
        /// Compared ordinally, so a change of letter case alone counts as an edit.
        /// </summary>
        private string _templateName;
        /// <summary>
        /// 模板名称
        /// </summary>
        public string TemplateName
        {
            get
            {
                return _templateName;
            }
            set
            {
                if (_templateName != value)
                {
                    _templateName = value;
                    RaisePropertyChanged("TemplateName");
                }
            }
        }

        private string _description;
        /// <summary>
        /// 病例描述
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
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
        /// The text sections from here to DoctorAdvice follow one pattern: an ordinal != check,
        /// then one notification. Setting a section to its current text therefore neither notifies
        /// nor dirties the template.
        /// </summary>
        private string _sicknessHistory_Now;
        /// <summary>
        /// 现病史
        /// </summary>
        public string SicknessHistory_Now
        {
            get
            {
                return _sicknessHistory_Now;
            }
            set
            {
                if (_sicknessHistory_Now != value)
                {
                    _sicknessHistory_Now = value;
                    RaisePropertyChanged("SicknessHistory_Now");
                }
            }
        }

        private string _sicknessHistory_Previous;
        /// <summary>
        /// 既往史
        /// </summary>
        public string SicknessHistory_Previous
        {
            get
            {
                return _sicknessHistory_Previous;
            }
            set
            {
                if (_sicknessHistory_Previous != value)
                {
                    _sicknessHistory_Previous = value;
                    RaisePropertyChanged("SicknessHistory_Previous");
                }
            }
        }

        private string _examination;
        /// <summary>
        /// 检查
        /// </summary>
        public string Examination
        {
            get
            {
                return _examination;
            }
            set
            {
                if (_examination != value)
                {
                    _examination = value;
                    RaisePropertyChanged("Examination");
                }
            }
        }

        private string _auxiliaryExamination;
        /// <summary>
        /// 辅助检查
        /// </summary>
        public string AuxiliaryExamination
        {
            get
            {
                return _auxiliaryExamination;
            }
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
        /// Each section accepts null and empty text; going from null to empty counts as a change,
        /// because != treats them as different.
        /// </summary>
        private string _diagnose;
        /// <summary>
        /// 中医诊断
        /// </summary>
        public string Diagnose
        {
            get
            {
                return _diagnose;
            }
            set
            {
                if (_diagnose != value)
                {
                    _diagnose = value;
                    RaisePropertyChanged("Diagnose");
                }
            }
        }

        private string _treatmentProtocols;
        /// <summary>
        /// 治法
        /// </summary>
        public string TreatmentProtocols
        {
            get
            {
                return _treatmentProtocols;
            }
            set
            {
                if (_treatmentProtocols != value)
                {
                    _treatmentProtocols = value;
                    RaisePropertyChanged("TreatmentProtocols");
                }
            }
        }

        private string _treatment;
        /// <summary>
        /// 中药治疗
        /// </summary>
        public string Treatment
        {
            get
            {
                return _treatment;
            }
            set
            {
                if (_treatment != value)
                {
                    _treatment = value;
                    RaisePropertyChanged("Treatment");
                }
            }
        }

        private string _doctorAdvice;
        /// <summary>
        /// 医嘱
        /// </summary>
        public string DoctorAdvice
        {
            get
            {
                return _doctorAdvice;
            }
            set
            {
                if (_doctorAdvice != value)
                {
                    _doctorAdvice = value;
                    RaisePropertyChanged("DoctorAdvice");
                }
            }
        }

        /// <summary>
        /// Enabled skips the equality check: toggling it, or merely reassigning the same value,
        /// raises Enabled and therefore marks the template changed.
        /// </summary>
        private bool _enabled;
        /// <summary>
        /// 启用
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; RaisePropertyChanged("Enabled"); }
        }

        /// <summary>
        /// 默认选中标识 无实际意义
        /// </summary>
        bool _isSelected;
        /// <summary>
        /// The base constructor's handler runs synchronously inside RaisePropertyChanged and would
        /// set IsChanged to true. The setter saves the flag first and writes it back afterwards, so
        /// the order of those three statements matters.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            // Selecting or deselecting the row leaves IsChanged as it was: a template only
            // clicked in the tree is not saved again by "save all".
            set { bool changed = IsChanged; _isSelected = value; RaisePropertyChanged("IsSelected"); IsChanged = changed; }
        }
    }
}
