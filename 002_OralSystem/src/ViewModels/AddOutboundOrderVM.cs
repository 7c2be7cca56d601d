/*
 * Drives the screen for building an outbound order from current stock. Construction loads
 * inventory rows, turns them into a type, name and batch tree, and fills the manager and receiver
 * name lists. Picking a tree node through SelectedGoodsCommand queues a new outbound row for that
 * node's goods. Saving stamps the shared header values (receive type, receiver, record code,
 * manager) onto every queued row and writes each one. On full success it reloads inventory and
 * rebuilds the tree, and InitStatisticsInfoList must run before InitTreeView because the tree is
 * built from StatisticsInfoList.
 */
using GalaSoft.MvvmLight.Command;
using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace OralSystem.ViewModels
{
   class AddOutboundOrderVM : BaseCommandVM_CRUD
    {
        #region 公共属性
        /// <summary>
        /// Created on the first read of SelectedGoodsCommand and reused on every later read.
        /// </summary>
        private RelayCommand<object> _selectedGoodsCommand;
        ObservableCollection<CurrentInventoryModel> _statisticsInfoList;
        ObservableCollection<OutRecordModel> infolList;
        ObservableCollection<BaseOneLevelTreeViewModel> _treeViewInfoList;
        GoodsConfigModel _selectedGoods = new GoodsConfigModel();
      
        ObservableCollection<string> _managerList = new ObservableCollection<string>();
        string _recordCode;
        /// <summary>
        /// Starts as the placeholder text. SaveCommandCallback copies whatever is here onto each
        /// row, including this initial value if nothing was picked.
        /// </summary>
        string _selectedManager = "请选择";

        ObservableCollection<string> _receiverList = new ObservableCollection<string>();
        string _selectedReceiver = "请选择";
        /// <summary>
        /// Default receive type written onto every saved row unless the view changes it.
        /// </summary>
        string _selectedReceiveType = "库房出货";
        #endregion

        #region 构造函数
        public AddOutboundOrderVM()
        {
            InitDataSource();
        }
        #endregion
        #region 命令回调
        public ICommand SelectedGoodsCommand
        {
            get
            {
                
                if (_selectedGoodsCommand == null)
                {
                    // The parameter is the clicked tree node. Nodes of other types are ignored,
                    // and so is a node whose Info is null.
                    _selectedGoodsCommand = new RelayCommand<object>((p) =>
                    {
                        // A second-level node has Info only when its model name had a single
                        // inventory row. Names with several batches leave Info unset, so clicking
                        // them adds nothing and one of the batch children must be picked instead.
                        if (p is GoodsTwoLevelTreeViewModel)
                        {
                            if ((p as GoodsTwoLevelTreeViewModel).Info != null)
                            {
                                SelectedGoods = (p as GoodsTwoLevelTreeViewModel).Info;
                                // Each pick appends a new row, so picking the same goods twice
                                // queues two separate rows. The row receives the object returned
                                // by ReflectHelper.Copy, not SelectedGoods itself.
                                InfoList.Add(new OutRecordModel()
                                {
                                    Goods = ReflectHelper.Copy(SelectedGoods) as GoodsConfigModel,
                                });
                            }
                        }
                        if (p is GoodsThreeLevelTreeViewModel)
                        {
                            if ((p as GoodsThreeLevelTreeViewModel).Info != null)
                            {
                                SelectedGoods = (p as GoodsThreeLevelTreeViewModel).Info;
                                InfoList.Add(new OutRecordModel()
                                {
                                    Goods = ReflectHelper.Copy(SelectedGoods) as GoodsConfigModel,
                                });
                            }
                        }
                    });
                }
                return _selectedGoodsCommand;
            }
        }
        protected override void SaveCommandCallback(FrameworkElement obj)
        {
            // Seeded with one true so the list is never empty; only a false affects the check
            // below. With an empty queue it stays {true}, the success branch runs and everything
            // reloads.
            List<bool> rbool = new List<bool>() { true };
            // Iterates a snapshot because saved rows are removed from InfoList inside the loop,
            // and changing an ObservableCollection while enumerating it directly throws.
            foreach (OutRecordModel item in InfoList.ToList())
            {
                // The header values chosen on the form are applied to each row just before it is
                // written, so every row saved in one pass shares them.
                item.ReceiveType = SelectedReceiveType;
                item.Receiver = SelectedReceiver;
                item.RecordCode = RecordCode;
                item.Manager = SelectedManager;
                bool saved = OutRecordHelper.InsertOrUpdate(item);
                rbool.Add(saved);
                // Saved rows leave the queue; rows that failed stay to be saved again.
                if (saved) { InfoList.Remove(item); }
            }

            // Example: three rows where the second fails give {true, true, false, true}. The
            // failure prompt shows, and only the failed row remains in InfoList to be saved again.
            if (rbool.Contains(false))
            {
                AppPromptHelper.PromptSaveFailed();
            }
            else
            {
                AppPromptHelper.PromptSaveSuccessfully();
                // Reload order matters: inventory first, then a fresh empty queue, then the tree
                // rebuilt from the new inventory counts.
                InitStatisticsInfoList();
                InitInfoList();
                InitTreeView();
            }
        }
        protected override void DeleteCommandCallback(object obj)
        {
            // Only OutRecordModel rows are handled; any other parameter is ignored.
            if (obj is OutRecordModel)
            {
                OutRecordModel model = obj as OutRecordModel;
                // Returns without touching the database if the user declines the confirmation.
                if (!AppPromptHelper.PromptWithReturn_delete()) { return; }
                // No failure prompt is shown here; on failure the row just stays in the list.
                if (OutRecordHelper.Delete(model.ID.ToString()))
                {
                    InfoList.Remove(model);
                }
            }
        }
        #endregion

        #region 属性
        public ObservableCollection<CurrentInventoryModel> StatisticsInfoList
        {
            get { return _statisticsInfoList; }
            set { _statisticsInfoList = value; }
        }
        /// <summary>
        /// The setter raises change notification because InitInfoList replaces the whole
        /// collection, and bound views must switch to the new instance.
        /// </summary>
        public ObservableCollection<OutRecordModel> InfoList
        {
            get { return infolList; }
            set
            {
                infolList = value;
                this.RaisePropertyChanged("InfoList");
            }
        }
        public ObservableCollection<BaseOneLevelTreeViewModel> TreeViewInfoList
        {
            get { return _treeViewInfoList; }
            set
            {
                _treeViewInfoList = value;
                this.RaisePropertyChanged("TreeViewInfoList");
            }
        }
        public GoodsConfigModel SelectedGoods
        {
            get { return _selectedGoods; }
            set
            {
                _selectedGoods = value;
                this.RaisePropertyChanged("SelectedGoods");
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
 
        public ObservableCollection<string> ManagerList
        {
            get { return _managerList; }
            set
            {
                _managerList = value;
                this.RaisePropertyChanged("ManagerList");
            }
        }
        public string SelectedManager
        {
            get { return _selectedManager; }
            set
            {
                _selectedManager = value;
                this.RaisePropertyChanged("SelectedManager");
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
        #endregion

        #region 函数
        /// <summary>
        /// Called once from the constructor. The inventory list must be loaded before InitTreeView
        /// reads it.
        /// </summary>
        void InitDataSource()
        {
            InitStatisticsInfoList();
            InitInfoList();
            InitTreeView();
            InitManagerList();
            InitReceiverList();
        }

        void InitReceiverList()
        {
            ReceiverList = EmployeeHelper.GetWareHouseReceiverNameList(false);
        }

        void InitManagerList()
        {
            ManagerList = EmployeeHelper.GetWareHouseManagerNameList(false);
        }

        void InitStatisticsInfoList()
        {
            // Passes null for every filter. The result is the source that InitTreeView builds the
            // tree from.
            StatisticsInfoList = CurrentInventoryHelper.GetDataListFromDB(null, null, null, false);
        }
        void InitInfoList()
        {
            InfoList = new ObservableCollection<OutRecordModel>();
        }
        void InitTreeView()
        {
            // Any exception ends the build early and is logged, including one from a null
            // StatisticsInfoList or from a row with null Goods. TreeViewInfoList then keeps only
            // the nodes added before the failure.
            try
            {
                
                // Creates a new collection on each call, so a rebuild after saving replaces the
                // old tree instead of appending to it.
                TreeViewInfoList = new ObservableCollection<BaseOneLevelTreeViewModel>();
                List<GoodsConfigModel> allList = new List<GoodsConfigModel>();
                foreach (CurrentInventoryModel item in StatisticsInfoList)
                {
                    // Writes the inventory row's Count into its goods object, which the tree nodes
                    // below then hold as Info.
                    item.Goods.CanUseCount = item.Count;
                    allList.Add(item.Goods);
                }
                // The top level groups by ModelType and the second level groups by ModelName
                // within it. GroupBy keeps the order in which each key first appears.
                var rt1 = allList.GroupBy(p => p.ModelType);
                foreach (var item1 in rt1)
                {
                    GoodsOneLevelTreeViewModel oneItemModel = new GoodsOneLevelTreeViewModel()
                    {
                        TitleName = item1.Key,
                        TwoLevelTreeViewList = new ObservableCollection<BaseTwoLevelTreeViewModel>()
                    };
                    var rt2 = item1.GroupBy(p => p.ModelName);
                    foreach (var item2 in rt2)
                    {
                        GoodsTwoLevelTreeViewModel twoItemModel = new GoodsTwoLevelTreeViewModel()
                        {
                            TitleName = item2.Key,
                          
                        };
                      
                        // Example: rows (T, N, batch 1) and (T, N, batch 2) give node N two
                        // children titled by batch, and N's Info stays unset. A single row (T, M,
                        // batch 1) gives node M its Info directly and no children.
                        if (item2.Count() > 1)
                        {
                            twoItemModel.ThreeLevelTreeViewList = new ObservableCollection<BaseThreeLevelTreeViewModel>();
                            foreach (var item3 in item2)
                            {
                                GoodsThreeLevelTreeViewModel threeItemModel = new GoodsThreeLevelTreeViewModel()
                                {
                                    TitleName = string.Format("批次：{0}", item3.Batch),
                                    Info = item3,
                                    
                                };
                                twoItemModel.ThreeLevelTreeViewList.Add(threeItemModel);
                            }
                        }
                        else
                        {
                            // The lone row is attached directly so that the second-level node
                            // itself can be picked.
                            twoItemModel.Info = item2.First();
                        }
                        oneItemModel.TwoLevelTreeViewList.Add(twoItemModel);
                    }
                    TreeViewInfoList.Add(oneItemModel);
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.CreateLog("初始化病例模板出错", ex);
            }
        }

        void TestInitDataSource()
        {
            TreeViewInfoList = new ObservableCollection<BaseOneLevelTreeViewModel>()
            {
                new GoodsOneLevelTreeViewModel()
                {
                    TitleName="1",
                    TwoLevelTreeViewList=new ObservableCollection<BaseTwoLevelTreeViewModel>()
                    {
                        new GoodsTwoLevelTreeViewModel()
                        {
                            TitleName="1-1",

                        },
                         new GoodsTwoLevelTreeViewModel()
                         {
                             TitleName="1-2",

                         }
                    }
                },
                new GoodsOneLevelTreeViewModel()
                {
                    TitleName="2",
                    TwoLevelTreeViewList=new ObservableCollection<BaseTwoLevelTreeViewModel>()
                    {
                        new GoodsTwoLevelTreeViewModel()
                        {
                            TitleName="2-1",

                        },
                         new GoodsTwoLevelTreeViewModel()
                         {
                             TitleName="2-2",

                         }
                    }
                },
            };
        }
        #endregion
    }
}
