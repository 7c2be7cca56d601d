/*
 * Lists entry records for a date range and lets the user filter them, save edits, delete one row
 * or delete all shown rows. Construction loads providers first and selects the first one, then
 * loads records for StartTime to EndTime with no other filters; these two dates come from
 * BaseWarehouseQueryVM. Save writes back only rows flagged IsChanged. Both delete paths change
 * InfoList only after EntryRecordHelper reports success.
 */
using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace OralSystem.ViewModels
{
    class QueryEntryRecordVM : BaseWarehouseQueryVM
    {
        ObservableCollection<EntryRecordModel> infolList;
        ObservableCollection<ProviderModel> _providerList;
        ProviderModel _selectedProvider = new ProviderModel();
        string _entryEncode;
        string _goodsName = string.Empty;

        protected override void QueryCommandCallback(Window obj)
        {
            // With no provider selected, no query runs and the current list stays as it is.
            if (SelectedProvider == null)
            {
                return;
            }

            string providerName = string.Empty;
            // The provider named "全部" acts as the no-filter choice and maps to an empty provider
            // name. Any other provider filters by its Name.
            if (!SelectedProvider.Name.Equals("全部"))
            {
                providerName = SelectedProvider.Name;
            }

            InfoList = EntryRecordHelper.GetDataListFromDB(StartTime,
                           EndTime,
                           GoodsName,
                           EntryEncode,
                           providerName);
        }
        protected override void SaveCommandCallback(FrameworkElement obj)
        {
            // Starts empty, so with no changed rows nothing is written and the success prompt
            // still shows.
            List<bool> rbool = new List<bool>();
            foreach (EntryRecordModel item in InfoList)
            {
                if (item.IsChanged)
                {
                    // Each changed row is written on its own, and a failure does not stop later
                    // rows from being tried.
                    rbool.Add(EntryRecordHelper.InsertOrUpdate(item));
                }
            }

            if (rbool.Contains(false))
            {
                AppPromptHelper.PromptSaveFailed();
            }
            else
            {
                AppPromptHelper.PromptSaveSuccessfully();
            }
        }
        protected override void DeleteCommandCallback(object obj)
        {
            EntryRecordModel model = obj as EntryRecordModel;
            if (model != null)
            {
                if (!AppPromptHelper.PromptWithReturn_delete()) { return; }
                // The row leaves InfoList only when the database delete succeeds.
                if (EntryRecordHelper.Delete(model.ID.ToString()))
                {
                    InfoList.Remove(model);
                    AppPromptHelper.DeleteSuccessfully();
                }
                else
                {
                    AppPromptHelper.DeleteFailed();
                }
            }
        }
        
        protected override void DeleteAllCommandCallback(object obj)
        {
            if (AppPromptHelper.PromptWithReturn("您确定要删除全部的查询结果吗？"))
            {
                // Collects the ID of every row currently shown, so only the current result set is
                // targeted.
                List<string> ids = new List<string>();
                foreach (var item in InfoList)
                {
                    ids.Add(item.ID.ToString());
                }
                if (EntryRecordHelper.DeleteByIDS(ids))
                {
                    // Cleared only after DeleteByIDS reports success. On failure every row stays
                    // listed.
                    InfoList.Clear();
                    AppPromptHelper.DeleteSuccessfully();
                }
                else
                {
                    AppPromptHelper.DeleteFailed();
                }
            }
        }

        public ObservableCollection<EntryRecordModel> InfoList
        {
            get { return infolList; }
            set
            {
                infolList = value;
                this.RaisePropertyChanged("InfoList");
            }
        }
        public ObservableCollection<ProviderModel> ProviderList
        {
            get { return _providerList; }
            set
            {
                _providerList = value;
                this.RaisePropertyChanged("ProviderList");
            }
        }
        public ProviderModel SelectedProvider
        {
            get { return _selectedProvider; }
            set
            {
                _selectedProvider = value;
                this.RaisePropertyChanged("SelectedProvider");
            }
        }
        public string EntryEncode
        {
            get { return _entryEncode; }
            set
            {
                _entryEncode = value;
                this.RaisePropertyChanged("EntryEncode");
            }
        }
        public string GoodsName
        {
            get { return _goodsName; }
            set
            {
                _goodsName = value;
                this.RaisePropertyChanged("GoodsName");
            }
        }

        public QueryEntryRecordVM()
        {
            InitDataSource();
        }

        void InitDataSource()
        {
            InitProviderList();
            InitInfoList();
        }
        void InitInfoList()
        {
            // The initial load passes the base date range and null for goods name, entry code and
            // provider. A later query passes GoodsName and EntryEncode as typed and an empty
            // provider name for "全部".
            InfoList = EntryRecordHelper.GetDataListFromDB(StartTime, EndTime, null, null, null);
        }
        void InitProviderList()
        {
            // Loaded before InitInfoList so the first entry is selected before any query runs. If
            // the list is null or empty, SelectedProvider keeps its initial new ProviderModel.
            ProviderList = ProviderConfigHelper.GetDataListFromDB(true);
            if (ProviderList != null && ProviderList.Count > 0)
            {
                SelectedProvider = ProviderList[0];
            }
        }
    }
}
