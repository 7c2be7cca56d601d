/*
 * Backs the goods type dialog. It loads all types into the base class's InfoList, adds blank
 * types, deletes types and saves the whole list. After a save with no failures it sends
 * GoodsTypeUpdated, so GoodsNameVM reloads its types.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

using OralSystem.Helpers;
using OralSystem.Models;
using MVVM.Commands;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 物品类型信息ViewModel
    /// </summary>
    public class GoodsTypeSettingVM : BaseTypeSettingVM
    {
        #region 方法
        protected override void AddCommandCallback()
        {
            InfoList.Add(new GoodsTypeModel());
        }


        protected override void DeleteCommandCallback(object p)
        {
            // Only GoodsTypeModel items are handled; any other parameter is ignored.
            GoodsTypeModel model = p as GoodsTypeModel;
            if (model != null)
            {
                // The row leaves the list only when the delete was confirmed and succeeded.
                if (GoodsConfigHelper.Delete_type(model)) { InfoList.Remove(model); }
            }
        }


        protected override void SaveCommandCallback(Window p)
        {
            List<bool> successfully = new List<bool>();
            foreach (var item in InfoList)
            {
                successfully.Add(GoodsConfigHelper.InsertOrUpdate_type((item as GoodsTypeModel)));
            }
            // With no failures, including an empty list, the update message is sent before the
            // success prompt. The window closes whether or not every save succeeded.
            if (!successfully.Contains(false))
            {
                Messenger.Default.Send<object>(null, AppMessageHelper.WarehouseMessageTypes.GoodsTypeUpdated);
                AppPromptHelper.PromptSaveSuccessfully();
            }
            else
            {
                AppPromptHelper.PromptSaveFailed();
            }

            p.Close();
        }


        public GoodsTypeSettingVM()
        {
            InitDataSource();
        }


        private void InitDataSource()
        {
            // InfoList holds BaseTypeModel items, so each loaded goods type is added one by one
            // and is cast back to GoodsTypeModel when saved.
            InfoList = new ObservableCollection<BaseTypeModel>();
            foreach (var item in GoodsConfigHelper.GetDataListFromDB_type())
            {
                InfoList.Add(item);
            }
        }
        #endregion
    }
}
