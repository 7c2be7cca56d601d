/*
 * Saves CaseInfoVM's current model as an update to an existing case. After the base callback, a
 * successful update sends UpdateCompleted, prompts and closes the window; a failed update leaves
 * the window open with no prompt, and an exception is only logged.
 */
using GalaSoft.MvvmLight.Messaging;
using OralSystem.Helpers;
using OralSystem.Models;
using System.Windows;

namespace OralSystem.ViewModels
{
    class EditCaseInfoVM:CaseInfoVM
    {
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="obj"></param>
        protected override void SaveCommandCallback(FrameworkElement obj)
        {
            base.SaveCommandCallback(obj);
            try
            {
                if (CaseHelper.UpdateDataToDB_Info(CurrentInfoModel))
                {
                    Messenger.Default.Send<object>(null, AppMessageHelper.CaseMessageTypes.UpdateCompleted);
                    AppPromptHelper.PromptSaveSuccessfully();
                    (obj as Window).Close();
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.CreateLog("保存信息出错", ex);
            }
        }
    }
}
