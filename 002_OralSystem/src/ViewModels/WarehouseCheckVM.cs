/*
 * Backs inventory checking: it lists current inventory, filters it by goods name and type, and
 * saves the rows whose IsChanged flag is set. Construction loads the type list, selects its first
 * entry and loads inventory with every filter null. Saving needs both the authority check and a
 * valid data grid before any row is written.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

using OralSystem.Helpers;
using OralSystem.Models;
using MVVM;
using System.Windows.Controls;
using MVVM.Commands;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 库房盘点ViewModel
    /// </summary>
    class WarehouseCheckVM : BaseDataGridCommandVM
    {
        #region 属性
        /// <summary>
        /// 列表
        /// </summary>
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


        /// <summary>
        /// 物品名称
        /// </summary>
        private string _goodsName = string.Empty;
        public string GoodsName
        {
            get { return _goodsName; }
            set { _goodsName = value; RaisePropertyChanged("GoodsName"); }
        }


        /// <summary>
        /// 物品类型列表
        /// </summary>
        private ObservableCollection<GoodsTypeModel> _goodsTypeList;
        public ObservableCollection<GoodsTypeModel> GoodsTypeList
        {
            get { return _goodsTypeList; }
            set { _goodsTypeList = value; RaisePropertyChanged("GoodsTypeList"); }
        }

        /// <summary>
        /// 选中的物品类型
        /// </summary>
        private GoodsTypeModel _selectedGoodsType;
        public GoodsTypeModel SelectedGoodsType
        {
            get { return _selectedGoodsType; }
            set { _selectedGoodsType = value; RaisePropertyChanged("SelectedGoodsType"); }
        }
        #endregion

        #region 命令
        /// <summary>
        /// Without a selected type the query does nothing. A type whose name equals the literal
        /// compared here is sent as an empty string; any other type is sent by name, along with
        /// GoodsName.
        /// </summary>
        protected override void QueryCommandCallback(Window obj)
        {
            if (SelectedGoodsType != null)
            {
                string type = string.Empty;
                if (!SelectedGoodsType.TypeName.Equals("全部")) { type = SelectedGoodsType.TypeName; }
                InfoList = CurrentInventoryHelper.GetDataListFromDB(GoodsName, type, null, false);
            }
        }


        protected override void SaveCommandCallback(FrameworkElement obj)
        {
            // The authority check runs first, then the grid passed in is validated. An invalid
            // grid prompts the user and nothing is saved.
            if (AuthorityHelper.ValidateAuthority("修改盘点信息", "权限不足，请联系管理员！"))
            {
                if (AppValidateHelper.IsValidDataGrid(obj))
                {
                    SaveInfoList();
                }
                else
                {
                    AppPromptHelper.Prompt("数据无效，保存失败");
                }
            }
        }
        #endregion

        #region 方法
        public WarehouseCheckVM()
        {
            InitDataSource();
        }


        private void InitDataSource()
        {
            InitGoodsTypeList();
            InitInfoList();
        }

        private void InitInfoList()
        {
            InfoList = CurrentInventoryHelper.GetDataListFromDB(null, null, null, false);
        }

        private void InitGoodsTypeList()
        {
            // Passes true to the type query, unlike GoodsNameVM, and selects the first returned
            // type.
            GoodsTypeList = GoodsConfigHelper.GetDataListFromDB_type(true);
            if (GoodsTypeList != null)
            {
                SelectedGoodsType = GoodsTypeList.First();
            }
        }

        private void SaveInfoList()
        {
            // Seeded with true so only failures matter. With no changed rows nothing is written
            // and success is shown. Example: two changed rows where the second fails give {true,
            // true, false} and the failure prompt.
            List<bool> isSuccessfully = new List<bool>() { true };
            foreach (CurrentInventoryModel item in InfoList)
            {
                if (item.IsChanged)
                {
                    bool saved = WareHouseCheckHelper.InsertOrUpdate(item);
                    isSuccessfully.Add(saved);
                    // A row that failed stays changed, to be saved again.
                    item.IsChanged = !saved;
                }
            }

            if (isSuccessfully.Contains(false))
            {
                AppPromptHelper.PromptSaveFailed();
            }
            else { AppPromptHelper.PromptSaveSuccessfully(); }
        }
        #endregion
    }
}
