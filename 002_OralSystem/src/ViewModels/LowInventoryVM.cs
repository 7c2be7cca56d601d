/*
 * Low stock screen. It loads the goods types, then lists stock rows whose Count is at or below the
 * goods' AlertCount. Each query repeats that with the goods name and selected type as filters. The
 * alert check runs in memory on the rows the helper returns.
 */
using OralSystem.Helpers;
using OralSystem.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 库存不足查询
    /// </summary>
    class LowInventoryVM : BaseCommandVM_CRUD
    {
        private ObservableCollection<CurrentInventoryModel> infolList;
        public ObservableCollection<CurrentInventoryModel> InfoList
        {
            get
            {
                return infolList;
            }
            set
            {
                infolList = value;
                RaisePropertyChanged("InfoList");
            }
        }

        private ObservableCollection<GoodsTypeModel> _goodsTypeList;
        public ObservableCollection<GoodsTypeModel> GoodsTypeList
        {
            get
            {
                return _goodsTypeList;
            }
            set
            {
                _goodsTypeList = value;
                RaisePropertyChanged("GoodsTypeList");
            }
        }

        private GoodsTypeModel _selectedGoodsType;
        public GoodsTypeModel SelectedGoodsType
        {
            get
            {
                return _selectedGoodsType;
            }
            set
            {
                _selectedGoodsType = value;
                RaisePropertyChanged("SelectedGoodsType");
            }
        }

        private string _goodsName = string.Empty;
        public string GoodsName
        {
            get
            {
                return _goodsName;
            }
            set
            {
                _goodsName = value;
                RaisePropertyChanged("GoodsName");
            }
        }

        public LowInventoryVM()
        {
            InitDataSource();
        }

        private void InitDataSource()
        {
            // Types load before stock, so the default type is set before the first query.
            InitGoodsTypeList();
            InitInfoList();
        }

        private void InitInfoList()
        {
            // Name, type and date are passed as null and zero stock as true; e.g. Count 5 with
            // AlertCount 5 is listed, while Count 6 is not.
            InfoList = new ObservableCollection<CurrentInventoryModel>(CurrentInventoryHelper.GetDataListFromDB(null, null, null, true).Where(p => p.Count <= p.Goods.AlertCount));
        }

        private void InitGoodsTypeList()
        {
            // The first type becomes the default; a null list leaves SelectedGoodsType null, and
            // the query then does nothing.
            GoodsTypeList = GoodsConfigHelper.GetDataListFromDB_type(true);
            if (GoodsTypeList != null)
            {
                SelectedGoodsType = GoodsTypeList.First();
            }
        }

        protected override void QueryCommandCallback(Window obj)
        {
            // With no type selected, InfoList keeps its last contents.
            if (SelectedGoodsType != null)
            {
                string typeName = string.Empty;
                // "全部" becomes an empty type name, the same mapping the current stock screen uses.
                if (!SelectedGoodsType.TypeName.Equals("全部"))
                {
                    typeName = SelectedGoodsType.TypeName;
                }

                // No expiry date filter; zero stock included, as it is the lowest.
                InfoList = new ObservableCollection<CurrentInventoryModel>(CurrentInventoryHelper.GetDataListFromDB(GoodsName, typeName, null, true).Where(p => p.Count <= p.Goods.AlertCount));
            }
        }



    }
}
