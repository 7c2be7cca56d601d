/*
 * Shows aggregated entry data as BaseStatisticsModel rows for a date range, filtered by goods
 * name, entry code and provider. It only runs queries. The constructor loads providers, selects
 * the first one and then loads an unfiltered summary. QueryCommandCallback reruns the summary with
 * the current filters, and StartTime and EndTime come from BaseWarehouseQueryVM.
 */
using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.Views;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace OralSystem.ViewModels
{
    class StatisticsEntryRecordVM : BaseWarehouseQueryVM
    {
        #region 公共属性
        ObservableCollection<BaseStatisticsModel> infolList; 
        ObservableCollection<ProviderModel> _providerList;
        ProviderModel _selectedProvider = new ProviderModel();
        string _entryEncode;
        string _goodsName = string.Empty;
        #endregion
        #region 构造函数
        public StatisticsEntryRecordVM()
        {
            InitDataSource();
        }
        #endregion
        #region 命令回调
        protected override void QueryCommandCallback(Window obj)
        {
            // With no provider selected, the query is skipped and the previous results stay.
            if (SelectedProvider == null)
            {
                return;
            }

            string providerName = string.Empty;
            // "全部" maps to an empty provider name, meaning no provider filter. Any other choice
            // filters by its Name.
            if (!SelectedProvider.Name.Equals("全部"))
            {
                providerName = SelectedProvider.Name;
            }

            // The whole list is replaced, and the setter's notification rebinds the view.
            InfoList = EntryRecordHelper.StatisticsData_local_BaseStatistics(StartTime,
                          EndTime,
                          GoodsName,
                          EntryEncode,
                          providerName);
        }
        #endregion

    
        #region 属性
        public ObservableCollection<BaseStatisticsModel> InfoList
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
        #endregion

        #region 函数
        void InitDataSource()
        {
            InitProviderList();
            InitInfoList();
        }

        void InitInfoList()
        {
            // The first summary uses only the base date range and passes null for goods name,
            // entry code and provider.
            InfoList = EntryRecordHelper.StatisticsData_local_BaseStatistics(StartTime,
                         EndTime,
                         null,
                         null,
                         null);
        }
        void InitProviderList()
        {
            // Loaded before the summary so a provider is selected before any query. If the list is
            // null or empty, SelectedProvider keeps its initial new ProviderModel.
            ProviderList = ProviderConfigHelper.GetDataListFromDB(true);
            if (ProviderList != null && ProviderList.Count > 0)
            {
                SelectedProvider = ProviderList[0];
            }
        }
        #endregion
    }
}
