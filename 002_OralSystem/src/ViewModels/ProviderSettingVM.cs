/*
 * Backs the provider dialog. It loads all providers, adds blank rows, deletes providers and saves
 * the whole list, then closes the dialog. Deletes and fully successful saves send ProviderUpdated,
 * which AddEntryRecordVM handles by reloading its provider list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;

using OralSystem.Helpers;
using OralSystem.Models;
using MVVM.Commands;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 供应商配置VM
    /// </summary>
    class ProviderSettingVM : BaseCommandVM_CRUD
    {
        #region 属性
        /// <summary>
        /// 供应商信息列表
        /// </summary>
        private ObservableCollection<ProviderModel> infoList = new ObservableCollection<ProviderModel>();
        public ObservableCollection<ProviderModel> InfoList
        {
            get { return infoList; }
            set { infoList = value; RaisePropertyChanged("InfoList"); }
        }
        #endregion

        #region 方法
        public ProviderSettingVM()
        {
            InitDataSource();
        }

        private void InitDataSource()
        {
            // The loaded collection replaces the empty one created with the field.
            InfoList = ProviderConfigHelper.GetDataListFromDB();
        }

        protected override void AddCommandCallback()
        {
            InfoList.Add(new ProviderModel());
        }

        protected override void DeleteCommandCallback(object p)
        {
            ProviderModel model = p as ProviderModel;
            if (model != null)
            {
                // Stops on a declined confirmation or a failed database delete. Only after both
                // pass is the row removed and the update message sent.
                if (!AppPromptHelper.PromptWithReturn_delete()) { return; }

                if (!ProviderConfigHelper.Delete(model.ID.ToString())) { return; }
                InfoList.Remove(model);
                Messenger.Default.Send<object>(null, AppMessageHelper.WarehouseMessageTypes.ProviderUpdated);
            }
        }

        protected override void SaveCommandCallback(FrameworkElement p)
        {
            List<bool> successfully = new List<bool>();
            foreach (var item in InfoList)
            {
                successfully.Add(ProviderConfigHelper.InsertOrUpdate(item));
            }
            // An empty list counts as success and still sends the message. The dialog closes
            // whether or not any save failed.
            if (!successfully.Contains(false))
            {
                Messenger.Default.Send<object>(null, AppMessageHelper.WarehouseMessageTypes.ProviderUpdated);
                AppPromptHelper.PromptSaveSuccessfully();
            }
            else
            {
                AppPromptHelper.PromptSaveFailed();
            }

            (p as Window).Close();
        }
        #endregion
    }
}
