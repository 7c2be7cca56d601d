/*
 * Backs the screen that links disposal types to charge types. It loads the charge types, the
 * disposal types and the disposal configuration rows from the database, and once a disposal type
 * is chosen it shows only that type's rows. The add command appends a blank row for the chosen
 * type, and the delete command removes a row from the database and then from the list. The save
 * command writes each changed row that has a charge type. Messenger notices from the type setting
 * dialogs, and this screen's own saves, make it reload the affected list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using OralSystem.Models;
using GalaSoft.MvvmLight;
using OralSystem.Helpers;
using System.Windows;
using System.Windows.Input;
using MVVM;
using MVVM.Commands;
using GalaSoft.MvvmLight.Messaging;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 处置-配置
    /// </summary>
    public class DisposalAndChargeConfigVM : ObservableObject
    {
        #region 属性

        private ObservableCollection<DisposalTypeModel> disposalTypeInfoList = new ObservableCollection<DisposalTypeModel>();
        /// <summary>
        /// 处置类型信息列表
        /// </summary>
        public ObservableCollection<DisposalTypeModel> DisposalTypeInfoList
        {
            get { return disposalTypeInfoList; }
            set { disposalTypeInfoList = value; RaisePropertyChanged("DisposalTypeInfoList"); }
        }

        private ObservableCollection<ChargeTypeConfigModel> chargeTypeInfoList = new ObservableCollection<ChargeTypeConfigModel>();
        /// <summary>
        /// 收费类型信息列表
        /// </summary>
        public ObservableCollection<ChargeTypeConfigModel> ChargeTypeInfoList
        {
            get { return chargeTypeInfoList; }
            set { chargeTypeInfoList = value; RaisePropertyChanged("ChargeTypeInfoList"); }
        }

        private ObservableCollection<DisposalConfigModel> disposalConfigInfoList = new ObservableCollection<DisposalConfigModel>();
        /// <summary>
        /// 处置配置信息
        /// </summary>
        public ObservableCollection<DisposalConfigModel> DisposalConfigInfoList
        {
            get { return disposalConfigInfoList; }
            set { disposalConfigInfoList = value; RaisePropertyChanged("DisposalConfigInfoList"); }
        }

        private DisposalTypeModel selectDisposalType;
        /// <summary>
        /// 选中的处置类型
        /// </summary>
        public DisposalTypeModel SelectDisposalType
        {
            get { return selectDisposalType; }
            set
            {
                // The field is set before InitDisposalConfig runs, so the reload reads the new
                // type. Setting null reloads the configuration rows of all types.
                selectDisposalType = value;
                InitDisposalConfig();
                RaisePropertyChanged("SelectDisposalType");
            }
        }
        #endregion

        #region 命令

        DelegateCommand<UIElement> saveCommand;
        /// <summary>
        /// 保存命令
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                if (saveCommand == null)
                    saveCommand = new DelegateCommand<UIElement>(
                        p =>
                        {
                            // Save needs a chosen type, because every written row is stamped with
                            // that type's name.
                            if (SelectDisposalType == null)
                            {
                                AppPromptHelper.Prompt("请先选择处置类型！");
                                return;
                            }

                            if (DisposalConfigInfoList == null)
                                return;

                            // The list named list holds the result of each write. The list named
                            // list1 gets one false for each row with no charge type, and such rows
                            // are not written.
                            List<bool> list = new List<bool>();
                            List<bool> list1 = new List<bool>();
                            foreach (DisposalConfigModel item in DisposalConfigInfoList)
                            {
                                if (!string.IsNullOrEmpty(item.ChargeType))
                                {
                                    // Only changed rows are written, and each one takes the
                                    // selected type's name before it is stored.
                                    if (SelectDisposalType != null && item.IsChanged)
                                    {
                                        item.DisposalType = SelectDisposalType.TypeName;
                                        list.Add(DisposalConfigHelper.UpdateOrInsert_config(item));
                                    }
                                }
                                else
                                    list1.Add(false);
                            }

                            // For example, two changed rows written with true plus one row without
                            // a charge type give the prompt to set the charge type, while the two
                            // rows stay saved. If any write returns false, or the list is empty,
                            // no prompt is shown at all.
                            if (!list.Contains(false) && DisposalConfigInfoList.Count > 0)
                            {
                                if (!list1.Contains(false))
                                {
                                    // This screen also listens for DisposalConfigUpdated, so
                                    // sending it here reloads the rows from the database for the
                                    // selected type.
                                    Messenger.Default.Send<Object>(null, AppMessageHelper.DisposalRecordMessageTypes.DisposalConfigUpdated);
                                    AppPromptHelper.PromptSaveSuccessfully();
                                }
                                else
                                    AppPromptHelper.Prompt("请设置收费类型");
                            }
                        }
                        );
                return saveCommand;
            }
        }

        DelegateCommand addCommand;
        /// <summary>
        /// 添加命令
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                if (addCommand == null)
                    addCommand = new DelegateCommand(
                        () =>
                        {
                            // With no disposal type chosen, the command does nothing. The new row
                            // exists only in memory, and the save writes it only once it is marked
                            // changed and has a charge type.
                            if (SelectDisposalType != null)
                                DisposalConfigInfoList.Add(new DisposalConfigModel() { DisposalType = SelectDisposalType.TypeName });
                        }
                        );
                return addCommand;
            }
        }

        DelegateCommand<object> deleteCommand;
        /// <summary>
        /// 删除命令
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                if (deleteCommand == null)
                    deleteCommand = new DelegateCommand<object>(
                        p =>
                        {
                            // Anything other than a DisposalConfigModel is ignored.
                            DisposalConfigModel model = p as DisposalConfigModel;
                            if (model != null)
                            {
                                // The row is removed from the list only after the user confirms
                                // and the database delete succeeds.
                                if (!AppPromptHelper.PromptWithReturn_delete())
                                    return;

                                if (DisposalConfigHelper.DeleteDataFromDB_config(model))
                                    DisposalConfigInfoList.Remove(model);
                            }
                        }
                        );
                return deleteCommand;
            }
        }

        DelegateCommand showTypeSettingCommand;
        public ICommand ShowTypeSettingCommand
        {
            get
            {
                if (showTypeSettingCommand == null)
                    showTypeSettingCommand = new DelegateCommand(
                        () =>
                        {
                            if (AuthorityHelper.ValidateAuthority("配置处置类型"))
                                MVVM.ViewBaseHelper.UIVisualService.ShowDialog("DisposalTypeSettingView", new DisposalTypeSettingVM());
                        }
                        );
                return showTypeSettingCommand;
            }
        }

        DelegateCommand showChargeSettingCommand;
        public ICommand ShowChargeSettingCommand
        {
            get
            {
                if (showChargeSettingCommand == null)
                    showChargeSettingCommand = new DelegateCommand(
                        () =>
                        {
                            // The charge type dialog is checked against the same right, 配置处置类型, as
                            // the disposal type dialog.
                            if (AuthorityHelper.ValidateAuthority("配置处置类型"))
                                MVVM.ViewBaseHelper.UIVisualService.ShowDialog("ChargeTypeSettingView", new ChargeTypeSettingVM());
                        }
                        );
                return showChargeSettingCommand;
            }
        }
        #endregion

        #region 构造

        public DisposalAndChargeConfigVM()
        {
            // Handlers are registered before the first load. The load runs inside a try block that
            // only logs a failure, which leaves any list not yet loaded as the empty collection
            // set at its declaration.
            SetMessage();
            InitDataSource();
        }

        #endregion

        #region 设置数据源

        private void InitDataSource()
        {
            try
            {
                // Charge and disposal types load before the configuration rows. At construction no
                // type is selected yet, so every configuration row is loaded.
                InitChargeType();
                InitDisposalType();
                InitDisposalConfig();
            }
            catch (Exception ex)
            { LogHelper.CreateLog("", ex); }
        }

        /// <summary>
        /// 数据库获取  收费类型列表
        /// </summary>
        private void InitChargeType()
        {
            ChargeTypeInfoList = ChargeConfigHelper.GetDataListFromDB_type();
        }

        /// <summary>
        /// 从数据库获取  处置配置
        /// </summary>
        private void InitDisposalConfig()
        {
            // A null selection loads all rows, and otherwise only the rows stored under the type's
            // TypeName are loaded.
            if (SelectDisposalType == null)
                DisposalConfigInfoList = DisposalConfigHelper.GetDataListFromDB_config();
            else
                DisposalConfigInfoList = DisposalConfigHelper.GetDataListFromDB_config(SelectDisposalType.TypeName);
        }

        /// <summary>
        /// 从数据库获取  处置类型
        /// </summary>
        private void InitDisposalType()
        {
            DisposalTypeInfoList = DisposalConfigHelper.GetDataListFromDB_type();
        }

        #endregion

        #region 消息

        public void SetMessage()
        {
            //处置类型更新
            Messenger.Default.Register<Object>(this, AppMessageHelper.DisposalRecordMessageTypes.DisposalTypeUpdated,
                (p) => { InitDisposalType(); });

            //收费类型更新
            Messenger.Default.Register<Object>(this, AppMessageHelper.ChargeMessageTypes.ChargeTypeUpdated,
                (p) => { InitChargeType(); });

            //处置配置更新
            Messenger.Default.Register<Object>(this, AppMessageHelper.DisposalRecordMessageTypes.DisposalConfigUpdated,
                (p) => { InitDisposalConfig(); });
        }

        #endregion

    }
}
