/*
 * Edits an existing revisit record passed to the constructor, with IsEdit set; saving is inherited
 * from BaseRevisitInfoVM. Deleting needs a stored record (RevisitID above 0), permission for all
 * people or for the record's executor, and confirmation. The record is then deleted by revisit ID
 * and patient encode, the window closes and DeleteCompleted is sent.
 */
using GalaSoft.MvvmLight.Messaging;
using MVVM.ViewBaseHelper;
using OralSystem.Helpers;
using OralSystem.Models;
using System.Windows;

namespace OralSystem.ViewModels
{
    internal class EditVisitInfoVM : BaseRevisitInfoVM
    {
        protected override void DeleteCommandCallback(object obj)
        {
            base.DeleteCommandCallback(obj);
            if (CurrentInfoModel != null && CurrentInfoModel.RevisitID > 0)
            {
                // The revisit's executor is the owner for the "specified person" permission check.
                if (AuthorityHelper.ValidateAllOrSpecified("删除所有人员的回访信息", "删除指定人员的回访信息", CurrentInfoModel.revisit_executor.ID.ToString()))
                {
                    if (!AppPromptHelper.PromptWithReturn_delete())
                    {
                        return;
                    }
                    if (RevisitHelper.Delete(CurrentInfoModel.RevisitID.ToString(), CurrentInfoModel.PatientEncode.ToString()))
                    {
                        AppPromptHelper.Prompt("删除成功");
                        (obj as Window).Close();
                        // Here the window closes before DeleteCompleted is sent, the reverse of
                        // the save path's order.
                        Messenger.Default.Send<object>(null, AppMessageHelper.RevisitMessageTypes.DeleteCompleted);
                    }
                }
            }
        }
        public EditVisitInfoVM(Revisit_Model model)
        {
            CurrentInfoModel = model;
            IsEdit = true;
        }
    }
}
