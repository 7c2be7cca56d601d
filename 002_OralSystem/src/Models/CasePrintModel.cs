/*
 * Print model for a case record: adds the CaseInfoModel to the hospital, patient and timestamp
 * that PrintBaseModel's constructor fills in.
 */
namespace OralSystem.Models
{
    /// <summary>
    /// 病历打印Model类
    /// </summary>
    class CasePrintModel : PrintBaseModel
    {
        private CaseInfoModel _case;
        public CaseInfoModel Case
        {
            get { return _case; }
            set
            {
                _case = value;
                RaisePropertyChanged("Case");
            }
        }
    }
}
