/*
 * Shows outbound data for a date range through
 * OutRecordHelper.StatisticsData_local_EntryRecordModel, filtered by goods name, record code and
 * receiver. Construction loads an unfiltered result and then the receiver list.
 * QueryCommandCallback reruns the call with the current filters and replaces InfoList.
 */
using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.Views;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace OralSystem.ViewModels
{
    class StatisticsOutboundVM : BaseWarehouseQueryVM
    {
        #region 公共属性
        ObservableCollection<OutRecordModel> infolList;
        ObservableCollection<string> _receiverList = new ObservableCollection<string>();
        /// <summary>
        /// The "全部" default means no receiver filter until another name is picked.
        /// </summary>
        string _selectedReceiver = "全部";
        string _goodsName = string.Empty;
        string _recordCode;
        #endregion

        #region 构造函数
        public StatisticsOutboundVM()
        {
            InitDataSource();
        }
        #endregion
       
        #region 命令回调
        protected override void QueryCommandCallback(Window obj)
        {
            string receiver = string.Empty;
            // Null or "全部" both become an empty receiver string. Any other name is passed through
            // to filter by that receiver.
            if (SelectedReceiver != null && !SelectedReceiver.Equals("全部"))
            {
                receiver = SelectedReceiver;
            }

            // The receive-type argument is null here in every call, unlike QueryOutboundOrderVM,
            // so results are not narrowed by receive type.
            InfoList = OutRecordHelper.StatisticsData_local_EntryRecordModel(StartTime,
                          EndTime,
                          GoodsName,
                          RecordCode,
                          receiver,
                          null);


        }
        #endregion
      

        #region 属性
        public ObservableCollection<OutRecordModel> InfoList
        {
            get { return infolList; }
            set
            {
                infolList = value;
                this.RaisePropertyChanged("InfoList");
            }
        }
        public string RecordCode
        {
            get { return _recordCode; }
            set
            {
                _recordCode = value;
                this.RaisePropertyChanged("RecordCode");
            }
        }

        public ObservableCollection<string> ReceiverList
        {
            get { return _receiverList; }
            set
            {
                _receiverList = value;
                this.RaisePropertyChanged("ReceiverList");
            }
        }
        public string SelectedReceiver
        {
            get { return _selectedReceiver; }
            set
            {
                _selectedReceiver = value;
                this.RaisePropertyChanged("SelectedReceiver");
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
            InitInfoList();
            InitReceiverList();
        }

        void InitReceiverList()
        {
            ReceiverList = EmployeeHelper.GetWareHouseReceiverNameList(true);
        }
        void InitInfoList()
        {
            // The initial load passes null for every filter and uses only the base class date
            // range.
            InfoList = OutRecordHelper.StatisticsData_local_EntryRecordModel(StartTime,
                            EndTime,
                            null,
                            null,
                            null,
                            null);
        }
        #endregion
    }
}
