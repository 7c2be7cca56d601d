using OralSystem.Helpers;
using OralSystem.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// Editor for the appointment types shown in the reservation dialogs and filters.
    /// </summary>
    public class ReversationEventSettingVM : BaseTypeSettingVM
    {
        protected override void AddCommandCallback()
        {
            // The new row exists only in memory until Save is pressed.
            InfoList.Add(new ReservationEventModel());
        }
        protected override void DeleteCommandCallback(object p)
        {
           ReservationEventModel model = p as ReservationEventModel;
           if (model != null)
           {
               // The delete is written to the database at once, even if the dialog is closed
               // without saving. The row leaves the grid only when it was confirmed and done.
               if (ReservationConfigHelper.Delete_type(model))
               {
                   InfoList.Remove(model);
               }
           }
        }

        protected override void SaveCommandCallback(System.Windows.Window p)
        {
            // Every row is saved, even after one fails. Success is reported only if every call
            // returned true.
            List<bool> list = new List<bool>();
            foreach (BaseTypeModel model in InfoList)
            {
                list.Add(OralSystem.Helpers.ReservationConfigHelper.InsertOrUpdate_type(model as ReservationEventModel));
            }
            if (!list.Contains(false))
            {
                // Other view models reload their type lists when they receive this message.
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<object>(null, AppMessageHelper.ReservationMessageTypes.EventUpdated);
                AppPromptHelper.PromptSaveSuccessfully();
            }
            else
            {
                AppPromptHelper.PromptSaveFailed();
            }
            // The window closes whether the save succeeded or failed.
            p.Close();
        }
        public ReversationEventSettingVM()
        {
            InitDataSource();
        }
        private void InitDataSource()
        {
            // A new collection replaces the one the base constructor created, and the binding is
            // notified.
            InfoList = new System.Collections.ObjectModel.ObservableCollection<BaseTypeModel>();
           // Skip(1): the list starts with the client's own "请选择", which is no stored type.
           foreach (ReservationEventModel model in OralSystem.Helpers.ReservationConfigHelper.GetDataListFromDB_type().Skip(1))
           {
               InfoList.Add(model);
           }
        }
    }
}
