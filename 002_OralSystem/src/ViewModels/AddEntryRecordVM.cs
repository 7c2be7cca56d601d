/*
 * Builds a batch of stock-entry rows: each goods leaf picked from a two-level tree adds one row,
 * and a save writes every row with the shared record code, manager and provider. Construction
 * loads the goods tree, the providers, an empty row list and the warehouse manager names. The
 * provider list reloads whenever a ProviderUpdated message arrives. ProviderSettingVM sends that
 * message after a save or delete, so the provider dialog opened from ShowProviderSettingCommand
 * feeds back into this page. Rows that save are removed from InfoList, so after a partly failed
 * save only the failed rows remain.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

using OralSystem.Helpers;
using OralSystem.Models;
using MVVM.ViewBaseHelper;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 新增入库记录
    /// </summary>
    class AddEntryRecordVM : BaseCommandVM_CRUD
    {
        #region 属性
        /// <summary>
        /// 选中的物品
        /// </summary>
        private GoodsConfigModel _selectedGoods = new GoodsConfigModel();
        /// <summary>
        /// Holds the goods of the last tree leaf clicked. It starts as an empty GoodsConfigModel,
        /// not null.
        /// </summary>
        public GoodsConfigModel SelectedGoods
        {
            get { return _selectedGoods; }
            set { _selectedGoods = value; RaisePropertyChanged("SelectedGoods"); }
        }


        /// <summary>
        /// 选中的供应商
        /// </summary>
        private ProviderModel _selectedProvider = new ProviderModel();
        /// <summary>
        /// Set to the first provider each time the provider list loads with at least one entry.
        /// With a null or empty list it keeps its prior value, which at first is an empty
        /// ProviderModel.
        /// </summary>
        public ProviderModel SelectedProvider
        {
            get { return _selectedProvider; }
            set { _selectedProvider = value; RaisePropertyChanged("SelectedProvider"); }
        }


        /// <summary>
        /// 信息列表
        /// </summary>
        private ObservableCollection<EntryRecordModel> infolList;
        public ObservableCollection<EntryRecordModel> InfoList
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
        /// 供应商列表
        /// </summary>
        private ObservableCollection<ProviderModel> _providerList;
        public ObservableCollection<ProviderModel> ProviderList
        {
            get { return _providerList; }
            set { _providerList = value; RaisePropertyChanged("ProviderList"); }
        }


        /// <summary>
        /// 物品TreeView
        /// </summary>
        private ObservableCollection<BaseOneLevelTreeViewModel> _treeViewInfoList;
        public ObservableCollection<BaseOneLevelTreeViewModel> TreeViewInfoList
        {
            get { return _treeViewInfoList; }
            set { _treeViewInfoList = value; RaisePropertyChanged("TreeViewInfoList"); }
        }


        /// <summary>
        /// 送货编码
        /// </summary>
        private string _entryEncode;
        public string EntryEncode
        {
            get { return _entryEncode; }
            set { _entryEncode = value; RaisePropertyChanged("EntryEncode"); }
        }


        /// <summary>
        /// 管理员列表
        /// </summary>
        private ObservableCollection<string> _managerList = new ObservableCollection<string>();
        public ObservableCollection<string> ManagerList
        {
            get { return _managerList; }
            set { _managerList = value; RaisePropertyChanged("ManagerList"); }
        }


        /// <summary>
        /// 选中的管理员
        /// </summary>
        private string _selectedManager = "请选择";
        /// <summary>
        /// Starts with a prompt text. SaveCommandCallback writes whatever this holds into each
        /// row's Manager, including that initial text if no manager was picked.
        /// </summary>
        public string SelectedManager
        {
            get { return _selectedManager; }
            set { _selectedManager = value; RaisePropertyChanged("SelectedManager"); }
        }
        #endregion

        #region 命令
        /// <summary>
        /// 展示供应商配置页面
        /// </summary>
        private RelayCommand _showProviderSettingCommand;
        public ICommand ShowProviderSettingCommand
        {
            get
            {
                // Commands are created on the first get and the same instance is returned
                // afterwards.
                if (_showProviderSettingCommand == null)
                {
                    // Each run opens the provider dialog with a fresh ProviderSettingVM. Changes
                    // saved there come back through the ProviderUpdated message handled in
                    // SetMessage.
                    _showProviderSettingCommand = new RelayCommand(() =>
                    {
                        UIVisualService.ShowDialog("ProviderSettingView", new ProviderSettingVM());
                    });
                }
                return _showProviderSettingCommand;

            }
        }

        /// <summary>
        /// 新增物品入库
        /// </summary>
        private RelayCommand<object> _selectedGoodsCommand;
        public ICommand SelectedGoodsCommand
        {
            get
            {
                if (_selectedGoodsCommand == null)
                {
                    _selectedGoodsCommand = new RelayCommand<object>((p) =>
                    {
                        // Only second-level tree nodes add a row; first-level type nodes and any
                        // other parameter are ignored. Clicking the same goods twice adds two
                        // rows.
                        if (p is GoodsTwoLevelTreeViewModel)//点击二级标题
                        {
                            SelectedGoods = (p as GoodsTwoLevelTreeViewModel).Info;
                            // Goods is given the result of ReflectHelper.Copy on SelectedGoods,
                            // not the Info object that SelectedGoods refers to.
                            InfoList.Add(new EntryRecordModel()
                                {
                                    Goods = ReflectHelper.Copy(SelectedGoods) as GoodsConfigModel,
                                });
                        }
                    });
                }
                return _selectedGoodsCommand;
            }
        }
        #endregion

        #region 方法
        public AddEntryRecordVM()
        {
            InitDataSource();
        }

        public override void SetMessage()
        {
            // Reloads the providers on each ProviderUpdated message, which also moves
            // SelectedProvider back to the first provider and drops the user's pick.
            Messenger.Default.Register<object>(this, AppMessageHelper.WarehouseMessageTypes.ProviderUpdated, (p) =>
            {
                InitProviderList();
            });
        }

        protected override void SaveCommandCallback(FrameworkElement obj)
        {
            // Seeded with true so the check below reacts only to failures. With an empty InfoList
            // nothing is saved and the success prompt still shows. Example: three rows where the
            // second fails give {true, true, false, true}, the failure prompt, and one row left in
            // InfoList.
            List<bool> isSuccessfully = new List<bool>() { true };
            // Loops over a snapshot because saved rows are removed from InfoList inside the loop,
            // and removing from the ObservableCollection while enumerating it directly would
            // throw.
            foreach (EntryRecordModel item in InfoList.ToList())
            {
                // Every row receives the same record code, manager and provider, so these must be
                // set before saving and apply to the whole batch.
                item.RecordCode = EntryEncode;
                item.Manager = SelectedManager;
                item.Provider = ReflectHelper.Copy(SelectedProvider) as ProviderModel;
                bool saved = EntryRecordHelper.InsertOrUpdate(item);
                isSuccessfully.Add(saved);
                // Saved rows leave the list; rows that failed stay to be saved again.
                if (saved) { InfoList.Remove(item); }
            }

            if (isSuccessfully.Contains(false))
            {
                AppPromptHelper.PromptSaveFailed();
            }
            else { AppPromptHelper.PromptSaveSuccessfully(); }
        }

        protected override void DeleteCommandCallback(object obj)
        {
            // Only EntryRecordModel items are handled. Nothing happens unless the user confirms,
            // and the row leaves the list only when the database delete by its ID succeeds.
            if (obj is EntryRecordModel)
            {
                EntryRecordModel item = obj as EntryRecordModel;
                if (!AppPromptHelper.PromptWithReturn_delete()) { return; }
                if (EntryRecordHelper.Delete(item.ID.ToString()))
                { InfoList.Remove(item); }
            }
        }

        private void InitDataSource()
        {
            // The tree is built first, then providers, rows and managers. A tree failure is logged
            // inside InitTreeView, so the other lists still load.
            InitTreeView();

            InitProviderList();
            InitInfoList();
            InitManagerList();
        }

        private void InitManagerList()
        {
            // The returned collection replaces the empty one the field starts with.
            ManagerList = EmployeeHelper.GetWareHouseManagerNameList(false);
        }

        private void InitInfoList()
        {
            InfoList = new ObservableCollection<EntryRecordModel>();
        }

        private void InitProviderList()
        {
            ProviderList = ProviderConfigHelper.GetDataListFromDB();
            if (ProviderList != null && ProviderList.Count > 0)
            {
                SelectedProvider = ProviderList[0];
            }
        }

        private void InitTreeView()
        {
            try
            {
                // The collection is replaced before querying, so on an exception it holds only the
                // type nodes that were fully built.
                TreeViewInfoList = new ObservableCollection<BaseOneLevelTreeViewModel>();

                //根据物品类型分组
                var temp1 = from item1 in GoodsConfigHelper.GetDataListFromDB_config() group item1 by item1.ModelType into g1 select g1;
                // Groups all goods configs by ModelType, then each group by ModelName. Groups keep
                // the order in which their keys first appear, and each leaf takes the first config
                // of its name group as Info. Example: configs (A,x), (A,x), (A,y), (B,z) give node
                // A with leaves x and y, and node B with leaf z; leaf x uses the first (A,x).
                foreach (var item1 in temp1)
                {
                    GoodsOneLevelTreeViewModel GoodsOneItem = new GoodsOneLevelTreeViewModel()
                    {
                        TitleName = item1.Key,
                        TwoLevelTreeViewList = new ObservableCollection<BaseTwoLevelTreeViewModel>(),
                    };

                    //根据物品具体名称分组
                    var temp2 = from item2 in item1 group item2 by item2.ModelName into g2 select g2;
                    foreach (var item2 in temp2)
                    {
                        GoodsTwoLevelTreeViewModel GoodsTwoItem = new GoodsTwoLevelTreeViewModel()
                        {
                            TitleName = item2.Key,
                            Info = item2.First(),
                        };

                        GoodsOneItem.TwoLevelTreeViewList.Add(GoodsTwoItem);
                    }

                    TreeViewInfoList.Add(GoodsOneItem);
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("初始化病例模板出错", ex);
            }
        }
        #endregion
    }
}
