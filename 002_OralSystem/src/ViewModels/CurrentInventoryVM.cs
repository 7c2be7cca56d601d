/*
 * Current stock screen. The constructor loads the goods types, selects the first one, then loads
 * the stock list with the parameterless helper call. Each query reloads InfoList from
 * CurrentInventoryHelper using the goods name, the selected type, an optional expiry date and the
 * zero-stock switch. The "全部" type is turned into an empty type name before the call.
 */
using GalaSoft.MvvmLight.Command;
using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 当前库存
    /// </summary>
    class CurrentInventoryVM : BaseCommandVM_CRUD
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



        /// <summary>
        /// Used only when EnablePeriodOfValidity is on; otherwise the query passes null for the
        /// date.
        /// </summary>
        private DateTime _selectedPeriodOfValidity = DateTime.Now;
        public DateTime SelectedPeriodOfValidity
        {
            get
            {
                return _selectedPeriodOfValidity;
            }
            set
            {
                _selectedPeriodOfValidity = value;
                RaisePropertyChanged("SelectedPeriodOfValidity");
            }
        }


        /// <summary>
        /// Passed straight through to the helper as its last argument on every query.
        /// </summary>
        private bool _enableZero;
        /// <summary>
        /// 包含数量为0的商品
        /// </summary>
        public bool EnableZero
        {
            get
            {
                return _enableZero;
            }
            set
            {
                _enableZero = value;
                RaisePropertyChanged("EnableZero");
            }
        }

        /// <summary>
        /// When off, the selected date is ignored and null is sent instead.
        /// </summary>
        private bool _enablePeriodOfValidity;
        /// <summary>
        /// 过滤有效期
        /// </summary>
        public bool EnablePeriodOfValidity
        {
            get
            {
                return _enablePeriodOfValidity;
            }
            set
            {
                _enablePeriodOfValidity = value;
                RaisePropertyChanged("EnablePeriodOfValidity");
            }
        }

        public CurrentInventoryVM()
        {
            InitDataSource();
        }

        /// <summary>
        /// Types load first, so SelectedGoodsType is already set when the stock list and later
        /// queries run.
        /// </summary>
        private void InitDataSource()
        {
            InitGoodsTypeList();
            InitInfoList();
        }

        private void InitInfoList()
        {
            // Uses the overload without filters; which rows it returns is decided by the helper.
            InfoList = CurrentInventoryHelper.GetDataListFromDB();
        }

        private void InitGoodsTypeList()
        {
            // The first type becomes the default filter; a null list leaves SelectedGoodsType
            // null, and the query then does nothing.
            GoodsTypeList = GoodsConfigHelper.GetDataListFromDB_type(true);
            if (GoodsTypeList != null)
            {
                SelectedGoodsType = GoodsTypeList.First();
            }
        }

        protected override void QueryCommandCallback(Window obj)
        {
            // With no type selected, nothing is queried and InfoList keeps its last contents.
            if (SelectedGoodsType != null)
            {
                string typeName = string.Empty;
                // An exact match on "全部" sends an empty typeName; e.g. type 全部 gives "", and type
                // X gives "X".
                if (!SelectedGoodsType.TypeName.Equals("全部"))
                {
                    typeName = SelectedGoodsType.TypeName;
                }

                if (EnablePeriodOfValidity)
                {
                    InfoList = CurrentInventoryHelper.GetDataListFromDB(GoodsName, typeName, SelectedPeriodOfValidity, EnableZero);
                }
                else
                {
                    InfoList = CurrentInventoryHelper.GetDataListFromDB(GoodsName, typeName, null, EnableZero);
                }

            }
        }
    }
}
