/*
 * Edits goods names for a chosen goods type. Picking a type reloads the name list, new rows get
 * that type, and a save writes every row and then reloads. The type list loads at construction and
 * again on each GoodsTypeUpdated message. GoodsTypeSettingVM sends that message after a fully
 * successful save in the dialog opened by ShowTypeSettingCommand. ModelNum is renumbered from 1 on
 * every load and set to count plus one for added rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.ViewModels;
using MVVM;
using MVVM.Commands;
using MVVM.ViewBaseHelper;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 物品名称管理
    /// </summary>
    class GoodsNameVM : CustomViewModelBase
    {
        #region 属性
        /// <summary>
        /// 物品类型列表
        /// </summary>
        private ObservableCollection<GoodsTypeModel> _typeInfoList = new ObservableCollection<GoodsTypeModel>();
        public ObservableCollection<GoodsTypeModel> TypeInfoList
        {
            get { return _typeInfoList; }
            set { _typeInfoList = value; RaisePropertyChanged("TypeInfoList"); }
        }

        /// <summary>
        /// 选中的物品类型
        /// </summary>
        private GoodsTypeModel _selectType;
        public GoodsTypeModel SelectType
        {
            get { return _selectType; }
            // Setting a type reloads the name list before the change is raised, so the list
            // already matches the new type when bindings update. Setting null loads the names of
            // every type.
            set { _selectType = value; InitConfig(); RaisePropertyChanged("SelectType"); }
        }

        /// <summary>
        /// 物品名称列表
        /// </summary>
        private ObservableCollection<GoodsConfigModel> _infoConfigInfoList = new ObservableCollection<GoodsConfigModel>();
        public ObservableCollection<GoodsConfigModel> InfoConfigInfoList
        {
            get { return _infoConfigInfoList; }
            set { _infoConfigInfoList = value; RaisePropertyChanged("InfoConfigInfoList"); }
        }
        #endregion


        #region 方法
        public GoodsNameVM()
        {
            InitDataSource();
        }


        /// <summary>
        /// Reloads the types only; the current SelectType and the name list are left as they are.
        /// </summary>
        public override void SetMessage()
        {
            Messenger.Default.Register<object>(this, AppMessageHelper.WarehouseMessageTypes.GoodsTypeUpdated, (p) =>
            {
                InitType();
            });
        }


        private void InitDataSource()
        {
            try
            {
                // At construction SelectType is still null, so InitConfig loads every goods name.
                // An exception from either load is logged and leaves whatever was loaded so far.
                InitType();
                InitConfig();
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("", ex);
            }
        }


        private void InitConfig()
        {
            // A new collection is made on each call and filled from the query, so rows that were
            // added but not saved are dropped.
            InfoConfigInfoList = new ObservableCollection<GoodsConfigModel>();
            ObservableCollection<GoodsConfigModel> temp;
            if (SelectType == null) { temp = GoodsConfigHelper.GetDataListFromDB_config(); }
            else { temp = GoodsConfigHelper.GetDataListFromDB_config(SelectType.TypeName); }

            // Numbers rows by load position, overwriting what the loaded objects held: three
            // loaded rows get ModelNum 1, 2 and 3.
            for (int i = 0; i < temp.Count; i++)
            {
                temp[i].ModelNum = i + 1;
                InfoConfigInfoList.Add(temp[i]);
            }
        }


        private void InitType()
        {
            TypeInfoList = GoodsConfigHelper.GetDataListFromDB_type();
        }
        #endregion


        #region 命令
        private DelegateCommand showTypeSettingCommand;
        public ICommand ShowTypeSettingCommand
        {
            get
            {
                if (showTypeSettingCommand == null)
                {
                    showTypeSettingCommand = new DelegateCommand(() =>
                        {
                            // The type dialog opens only after the authority check passes.
                            if (AuthorityHelper.ValidateAuthority("配置物品类型信息", "权限不足，请联系管理员！"))
                            { UIVisualService.ShowDialog("BaseTypeSettingView", new GoodsTypeSettingVM()); }
                        });
                }
                return showTypeSettingCommand;
            }
        }

        private DelegateCommand saveCommand;
        public ICommand SaveCommand
        {
            get
            {
                if (saveCommand == null)
                {
                    saveCommand = new DelegateCommand(() =>
                        {
                            if (InfoConfigInfoList != null)
                            {
                                // Every row is saved, with no early stop. Success needs every save
                                // to return true and at least one row, so an empty list shows the
                                // failure prompt. On success InitConfig reloads from the database
                                // and renumbers; on failure the rows stay as edited.
                                List<bool> successfully = new List<bool>();
                                foreach (var item in InfoConfigInfoList)
                                {
                                    successfully.Add(GoodsConfigHelper.InsertOrUpdate_config(item));
                                }

                                if (!successfully.Contains(false) && InfoConfigInfoList.Count > 0)
                                {
                                    InitConfig();
                                    AppPromptHelper.PromptSaveSuccessfully();
                                }
                                else
                                {
                                    AppPromptHelper.PromptSaveFailed();
                                }
                            }
                        });
                }
                return saveCommand;
            }
        }

        private DelegateCommand addCommand;
        public ICommand AddCommand
        {
            get
            {
                if (addCommand == null)
                {
                    addCommand = new DelegateCommand(() =>
                        {
                            // Without a selected type nothing is added. The new row takes the
                            // type's name and the next number: with four rows it gets ModelNum 5.
                            if (SelectType != null)
                            {
                                InfoConfigInfoList.Add(new GoodsConfigModel()
                                {
                                    ModelType = SelectType.TypeName,
                                    ModelNum = InfoConfigInfoList.Count + 1,
                                });
                            }
                        });
                }
                return addCommand;
            }
        }

        private DelegateCommand<object> deleteCommand;
        public ICommand DeleteCommand
        {
            get
            {
                if (deleteCommand == null)
                {
                    deleteCommand = new DelegateCommand<object>((p) =>
                        {
                            GoodsConfigModel model = p as GoodsConfigModel;
                            if (model != null)
                            {
                                // Asks for confirmation, then removes the row only when the
                                // database delete succeeds. The remaining rows keep their numbers
                                // until the next reload.
                                if (!AppPromptHelper.PromptWithReturn_delete()) { return; }

                                if (GoodsConfigHelper.Delete_config(model)) { InfoConfigInfoList.Remove(model); }
                            }
                        });
                }
                return deleteCommand;
            }
        }
        #endregion
    }
}
