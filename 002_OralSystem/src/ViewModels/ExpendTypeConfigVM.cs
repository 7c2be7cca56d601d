/*
 * Runs the expense type setting dialog on top of BaseTypeSettingVM2. It loads the types into
 * InfoList and deletes a type from the database before removing it from the list. On save it
 * writes each changed row as a new ExpendTypeModel that holds only its TypeID and TypeName.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using OralSystem.Models;
using OralSystem.Helpers;

namespace OralSystem.ViewModels
{
    class ExpendTypeConfigVM : BaseTypeSettingVM2
    {
        protected override void DeleteCommandCallback(object p)
        {
            ExpendTypeModel model = p as ExpendTypeModel;
            if (model != null)
            {
                //  从数据库删除，成功后从集合中删除
                if (ExpendHelper.Delete_expendType(model))
                    this.InfoList.Remove(model);
            }
        }

        protected override void SaveCommandCallback(FrameworkElement obj)
        {
            base.SaveCommandCallback(obj);

            List<bool> boollist = new List<bool>();
            foreach (BaseTypeModel item in InfoList)
            {
                if (item.IsChanged)
                {
                    ExpendTypeModel model = new ExpendTypeModel()
                    {
                        TypeID = item.TypeID,
                        TypeName = item.TypeName,
                    };

                    // The flag is cleared before the write, whatever the write returns.
                    item.IsChanged = false;
                    boollist.Add(ExpendHelper.InsertOrUpdate_expendType(model));
                }
            }

            // With no changed rows the result list is empty, so the save counts as successful. On
            // success, ExpendTypeChanged tells the expense screen to reload, and the window closes
            // after either prompt.
            if (!boollist.Contains(false)) 
            {
                Messenger.Default.Send<Object>(null, AppMessageHelper.ExpendMessageTypes.ExpendTypeChanged);

                AppPromptHelper.PromptSaveSuccessfully();
            }
            else
                AppPromptHelper.PromptSaveFailed();

            (obj as Window).Close();
        }

        protected override void InitDataSource()
        {
            base.InitDataSource();

            InfoList = new ObservableCollection<BaseTypeModel>();
            foreach (ExpendTypeModel item in ExpendHelper.QueryDataList_expendType())
            {
                InfoList.Add(item);
            }
        }
    }
}
