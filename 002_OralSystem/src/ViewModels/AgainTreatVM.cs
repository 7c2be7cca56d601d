/*
 * Runs the dialog that registers a return visit for the current patient. The constructor fills the
 * doctor list according to the user's rights. The save command checks the chosen doctor, turns the
 * visit label into a visit number and stores the record through TreatRegisterHelper, and it closes
 * the window only when that store succeeds.
 */
using System.Collections.ObjectModel;
using OralSystem.Helpers;
using OralSystem.Models;
using System.Windows;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 复诊
    /// </summary>
    public class AgainTreatVM : BaseCommandVM_CRUD
    {
        #region 医生列表

        private ObservableCollection<EmployeeModel> doctorList;
        /// <summary>
        /// 初诊医生列表
        /// </summary>
        public ObservableCollection<EmployeeModel> DoctorList
        {
            get { return doctorList; }
            set { doctorList = value; }
        }

        #endregion

        #region 实体

        /// <summary>
        /// Starts with PatientHelper.CurrentPatient and the employee that EmployeeHelper picks as
        /// the initial selection, so the current patient must be set before this view model is
        /// built.
        /// </summary>
        TreatmentInfoModel _Info = new TreatmentInfoModel() { Patient = PatientHelper.CurrentPatient, Doctor = EmployeeHelper.GetInitSelectedEmployee() };
        /// <summary>
        /// 诊疗信息实体
        /// </summary>
        public TreatmentInfoModel Info
        {
            set
            {
                _Info = value;
                this.RaisePropertyChanged("Info");
            }
            get { return _Info; }
        }

        #endregion

        #region 构造

        public AgainTreatVM()
        {
            // A user with neither right gets a prompt, and DoctorList stays null.
            if (AuthorityHelper.ValidateAuthorityNoPrompt("新增所有就诊登记信息"))
                DoctorList = EmployeeHelper.GetDoctorList(false, false);
            else if (AuthorityHelper.ValidateAuthorityNoPrompt("新增指定医生的就诊登记信息"))
                DoctorList = EmployeeHelper.GetDoctorList(false, true);
            else
                AppPromptHelper.PromptWithNoAuthority();
        }
        #endregion

        #region 命令

        protected override void SaveCommandCallback(FrameworkElement obj)
        {
            base.SaveCommandCallback(obj);
            if (Info.Doctor == null || Info.Doctor.ID == 0)
            {
                AppPromptHelper.Prompt("请选择医生");
                return;
            }

            // Only the exact label 初诊 gives 1. Any other value, null included, gives 2.
            if (Info.TreatNumberStr == "初诊")
                Info.TreatNumber = 1;
            else
                Info.TreatNumber = 2;

            if (TreatRegisterHelper.InsertOrUpdate(Info))
                ((Window)obj).Close();
        }
        #endregion
    }
}
