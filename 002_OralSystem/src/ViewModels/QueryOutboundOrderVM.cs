/*
 * Lists outbound records for a date range and supports filtered queries, saving edited rows, and
 * deleting one row or all shown rows. Receiver and receive type default to "全部", which the query
 * turns into empty filter strings, while goods name and record code pass through as typed.
 * Construction loads the records first and then the receiver list. Save and delete use the same
 * pattern: the database is written first, and InfoList changes only after OutRecordHelper reports
 * success.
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
    class QueryOutboundOrderVM: BaseWarehouseQueryVM
    {
        #region 公共属性
        ObservableCollection<OutRecordModel> infolList;
        ObservableCollection<string> _receiverList = new ObservableCollection<string>();
        /// <summary>
        /// The "全部" default means QueryCommandCallback applies no receiver filter until another
        /// name is picked.
        /// </summary>
        string _selectedReceiver = "全部";
        string _selectedReceiveType = "全部";
        string _recordCode;
        string _goodsName = string.Empty;
        #endregion

        #region 构造函数
        public QueryOutboundOrderVM()
        {
            InitDataSource();
        }
        #endregion
        #region 命令回调
        protected override void QueryCommandCallback(Window obj)
        {
            string receiver = string.Empty;
            string receiveType = string.Empty;
            // Null or "全部" both leave the filter as an empty string. Example: receiver "全部" and
            // receive type "库房出货" query with receiver "" and receiveType "库房出货".
            if (SelectedReceiver != null && !SelectedReceiver.Equals("全部"))
            {
                receiver = SelectedReceiver;
            }
            if (SelectedReceiveType != null && !SelectedReceiveType.Equals("全部"))
            {
                receiveType = SelectedReceiveType;
            }
            InfoList = OutRecordHelper.GetDataListFromDB(StartTime,
                           EndTime,
                           GoodsName,
                           RecordCode,
                           receiver,
                           receiveType);
        }

        protected override void SaveCommandCallback(FrameworkElement obj)
        {
            // Starts empty, so with no edited rows nothing is written and the success prompt still
            // shows.
            List<bool> rbool = new List<bool>();
            foreach (OutRecordModel item in InfoList)
            {
                if (item.IsChanged)
                {
                    // Only rows flagged IsChanged are written, each on its own, and a failure does
                    // not stop later rows.
                    rbool.Add(OutRecordHelper.InsertOrUpdate(item));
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
            OutRecordModel model = obj as OutRecordModel;
            if (model != null)
            {
                if (!AppPromptHelper.PromptWithReturn_delete()) { return; }
                // The row is removed from InfoList only when the database delete succeeds, and a
                // prompt reports either outcome.
                if (OutRecordHelper.Delete(model.ID.ToString()))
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
                // Gathers the IDs of every row currently shown, so only the last query's results
                // are deleted.
                List<string> ids = new List<string>();
                foreach (var item in InfoList)
                {
                    ids.Add(item.ID.ToString());
                }
                if (OutRecordHelper.DeleteByIDS(ids))
                {
                    // Cleared only after DeleteByIDS reports success; on failure all rows stay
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

        public string SelectedReceiveType
        {
            get { return _selectedReceiveType; }
            set
            {
                _selectedReceiveType = value;
                this.RaisePropertyChanged("SelectedReceiveType");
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
            // The query screens pass true here where the add screen passes false. The resulting
            // list feeds the receiver filter, whose default is "全部".
            ReceiverList = EmployeeHelper.GetWareHouseReceiverNameList(true);
        }
        void InitInfoList()
        {
            // The initial load passes null for every filter and uses only the base class date
            // range.
            InfoList = OutRecordHelper.GetDataListFromDB(StartTime,
                            EndTime,
                            null,
                            null,
                            null,
                            null);
        }
        #endregion
    }
}
