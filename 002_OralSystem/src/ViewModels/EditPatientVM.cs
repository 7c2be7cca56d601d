/*
 * Saves an edited patient record with the selected doctor, and chooses which doctor list the
 * editor offers according to the user's authority.
 */
using OralSystem.Models;
using OralSystem.Helpers;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 编辑病例界面VM
    /// </summary>
    public class EditPatientVM : BasePatientVM
    {
        #region 属性

        #endregion

        #region 方法
        protected override bool SaveData()
        {
            // Returns false without a prompt when Patient, its BaseInfo or its CaseModel is null.
            // A blank name prompts the user and also returns false.
            if (Patient != null && Patient.BaseInfo != null && Patient.CaseModel != null)
            {
                if (!string.IsNullOrEmpty(Patient.BaseInfo.Name))
                {
                    // The doctor's name and ID are written into BaseInfo just before the save, so
                    // the chosen doctor is what gets stored.
                    Patient.BaseInfo.MainDoctor = SelectedDoctor.Name;
                    Patient.BaseInfo.MainDoctorID = SelectedDoctor.ID;
                    return PatientHelper.SavePatientToDB(Patient);
                }
                else
                {
                    AppPromptHelper.Prompt("请填写用户姓名！");
                    return false;
                }
            }
            return false;
        }

        protected override void CancelCommandCallBack()
        {
        }
        #endregion

        #region 命令
        public EditPatientVM()
        {
            // The first authority that passes decides the arguments. If neither passes, DoctorList
            // is not set here.
            if (AuthorityHelper.ValidateAuthorityNoPrompt("修改所有患者信息"))
            {
                DoctorList = EmployeeHelper.GetDoctorList(false, false);
            }
            else if (AuthorityHelper.ValidateAuthorityNoPrompt("修改指定医生的患者信息"))
            {
                DoctorList = EmployeeHelper.GetDoctorList(false, true);
            }
        }
        #endregion
    }
}
