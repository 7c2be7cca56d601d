/*
 * Sets up CaseInfoVM for adding a case and saves the result as a new record. The constructor marks
 * add mode, seeds CurrentInfoModel from the current treatment info when there is one, and fills
 * DoctorList according to the user's authority. Saving runs the base callback and inserts the
 * model; on success it prompts, sends InsertCompleted and closes the window.
 */
using GalaSoft.MvvmLight.Messaging;
using OralSystem.Helpers;
using OralSystem.Models;
using System.Windows;

namespace OralSystem.ViewModels
{
    class AddCaseInfoVM : CaseInfoVM
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AddCaseInfoVM()
        {
            IsAdd = true;

            // Without current treatment info the assignment is skipped and CurrentInfoModel keeps
            // whatever the base constructor left in it.
            if(!PatientHelper.IsCurrentTreatInfoNull())
            CurrentInfoModel = new CaseInfoModel()
            {
                Doctor = PatientHelper.CurrentTreatInfo.Doctor,
                Nurse = EmployeeHelper.GetInitSelectedEmployee(),
                TreatmentType = PatientHelper.CurrentTreatInfo.TreatNumberStr,
                CaseTime=PatientHelper.GetTreatDateAndNowTime()
            };

            InitDoctorList();

		}
        private void InitDoctorList()
        {
            // 获取所有医生
            if (AuthorityHelper.ValidateAuthorityNoPrompt("新增所有医生的病例"))
                DoctorList = EmployeeHelper.GetDoctorList(false);
            // 只获取当前用户
            else if(AuthorityHelper.ValidateAuthorityNoPrompt("新增指定医生的病例"))
                DoctorList = EmployeeHelper.GetDoctorList(false, true);

        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="obj"></param>
        protected override void SaveCommandCallback(FrameworkElement obj)
        {
            base.SaveCommandCallback(obj);
            try
            {
                // 放在前面，发送更新主页面消息
                if (CaseHelper.InsertDataToDB_Info(CurrentInfoModel))
                {
                    AppPromptHelper.PromptSaveSuccessfully();
                    // The message has no payload; its token tells listeners which case operation
                    // finished.
                    Messenger.Default.Send<object>(null, AppMessageHelper.CaseMessageTypes.InsertCompleted);
                    (obj as Window).Close();
                }
                else
                {
                    // On failure the window stays open so the entry can be corrected and saved
                    // again.
                    AppPromptHelper.PromptSaveFailed();
                }
            }
            catch (System.Exception ex)
            {
                // Errors are only logged; no prompt is shown and the window stays open.
                LogHelper.CreateLog("保存信息出错", ex);
            }
        }

    }
}
