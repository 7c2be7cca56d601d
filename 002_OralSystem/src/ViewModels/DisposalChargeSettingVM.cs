/*
 * Maintains the charge lines attached to each disposal type, alongside the disposal-type and
 * charge-type lists that feed the view's choices. Choosing a disposal type reloads the charge
 * lines for that type; with none chosen, every line is loaded. Save, Add and Delete act only on
 * the charge-line list. Two commands open the disposal-type and charge-type dialogs. Messenger
 * notices from those dialogs and from this view's own Save reload the matching list, so the view
 * stays in step after edits elsewhere.
 */
using OralSystem.Helpers;
using OralSystem.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using MVVM;
using MVVM.Commands;

namespace OralSystem.ViewModels
{
	 public  class DisposalChargeSettingVM: ObservableObject
    {
        /// <summary>
        /// 处置类型集合列表
        /// </summary>
        private ObservableCollection<DisposalTypeModel> disposalTypeInfoList = new ObservableCollection<DisposalTypeModel>();

        public ObservableCollection<DisposalTypeModel> DisposalTypeInfoList
        {
            get { return disposalTypeInfoList; }
            set { disposalTypeInfoList = value; 
            this.RaisePropertyChanged("DisposalTypeInfoList"); }
        }

        /// <summary>
        /// 收费类型集合列表
        /// </summary>
        private ObservableCollection<ChargeTypeConfigModel> chargeTypeInfoList = new ObservableCollection<ChargeTypeConfigModel>();

        public ObservableCollection<ChargeTypeConfigModel> ChargeTypeInfoList
        {
            get { return chargeTypeInfoList; }
            set { chargeTypeInfoList = value; 
            this.RaisePropertyChanged("ChargeTypeInfoList"); }
        }

        /// <summary>
        /// 处置收费集合列表
        /// </summary>
        private ObservableCollection<DisposalConfigModel> disposalConfigInfoList = new ObservableCollection<DisposalConfigModel>();

        public ObservableCollection<DisposalConfigModel> DisposalConfigInfoList
        {
            get { return disposalConfigInfoList; }
            set { disposalConfigInfoList = value; 
            this.RaisePropertyChanged("DisposalConfigInfoList"); }
        }
        private DisposalTypeModel selectDisposalType;

        public DisposalTypeModel SelectDisposalType
        {
            get { return selectDisposalType; }
            // The charge lines are reloaded before the change notice is raised, so the view sees
            // the new selection with its lines already in place. Setting the selection to null
            // loads all lines.
            set
            {
                selectDisposalType = value;
                this.InitDisposalConfig();

                RaisePropertyChanged("SelectDisposalType");
            }
        }

        public DisposalChargeSettingVM()
        {
            // Handlers are registered before the first load.
            this.SetMessage();
            this.InitDataSource();
        }

        private void InitDataSource()
        {
            // A failure is only logged. Loads after the failing step are skipped, so their lists
            // keep their previous contents.
            try
            {
                this.InitChargeType();
                this.InitDisposalType();
                this.InitDisposalConfig();
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("", ex);
            }
        }

        private void InitChargeType()
        {
            this.ChargeTypeInfoList = ChargeConfigHelper.GetDataListFromDB_type();
        }

        private void InitDisposalConfig()
        {
            if (SelectDisposalType == null)
            {
                this.DisposalConfigInfoList = DisposalConfigHelper.GetDataListFromDB_config();
            }
            else
            {
                this.DisposalConfigInfoList = DisposalConfigHelper.GetDataListFromDB_config(SelectDisposalType.TypeName);
            }
        }

        private void InitDisposalType()
        {
            this.DisposalTypeInfoList = DisposalConfigHelper.GetDataListFromDB_type();
        }

        private DelegateCommand<Window> saveCommand;

        public ICommand SaveCommand
        {
            get
            {
                if (saveCommand == null)
                {
                    // Needs a chosen disposal type. Rows whose ChargeType is set and that report
                    // IsChanged get the chosen type stamped on them and are written. Rows without
                    // a ChargeType are not written and block the success prompt. For example, with
                    // three rows, one lacking a ChargeType and two changed rows written
                    // successfully, both rows are saved, the user is asked to set the charge type,
                    // and no refresh notice is sent.
                    saveCommand = new DelegateCommand<Window>((p) =>
                    {
                        if (SelectDisposalType == null)
                        {
                            AppPromptHelper.Prompt("请先选择处置类型！");
                        }
                        else
                        {
                            if (DisposalConfigInfoList != null)
                            {
                                List<bool> iscompleted = new List<bool>();
                                List<bool> iscompleted2 = new List<bool>();
                                foreach (DisposalConfigModel model in DisposalConfigInfoList)
                                {
                                    if (!string.IsNullOrEmpty(model.ChargeType))
                                    {
                                        if (SelectDisposalType != null)
                                        {
                                            if (model.IsChanged)
                                            {
                                                model.DisposalType = SelectDisposalType.TypeName;
                                                iscompleted.Add(DisposalConfigHelper.UpdateOrInsert_config(model));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        iscompleted2.Add(false);
                                    }
                                }

                                // If any write fails, or the list is empty, no prompt or notice
                                // appears at all.
                                if (!iscompleted.Contains(false) && DisposalConfigInfoList.Count > 0)
                                {
                                    if (!iscompleted2.Contains(false))
                                    {
                                        //处置项目信息-收费类型添加项 改变-
                                        Messenger.Default.Send<object>(null, AppMessageHelper.DisposalRecordMessageTypes.DisposalConfigUpdated);
                                        AppPromptHelper.PromptSaveSuccessfully();
                                    }
                                    else
                                    {
                                        AppPromptHelper.Prompt("请设置收费类型");
                                    }
                                }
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
                        // Rows can only be added while a disposal type is chosen; the new row
                        // already carries that type's name.
                        if (SelectDisposalType != null)
                        {
                            DisposalConfigInfoList.Add(new DisposalConfigModel
                            {
                                DisposalType = SelectDisposalType.TypeName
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
                        DisposalConfigModel temp = p as DisposalConfigModel;
                        if (temp != null)
                        {
                            // The row is removed from the list only after the user confirms and
                            // the database delete reports success.
                            if (AppPromptHelper.PromptWithReturn_delete() == false)
                                return;

                            if (DisposalConfigHelper.DeleteDataFromDB_config(temp))
                                DisposalConfigInfoList.Remove(temp);
                        }
                    });
                }
                return deleteCommand;
            }
        }
        private DelegateCommand showTypeSettingCommand;
        public ICommand ShowTypeSettingCommand
        {
            get
            {
                if (showTypeSettingCommand == null)
                {
                    showTypeSettingCommand = new DelegateCommand(() =>
                    {
                        ViewBaseHelper.UIVisualService.ShowDialog("DisposalTypeSettingView", new DisposalTypeSettingVM());
                    });
                }
                return showTypeSettingCommand;
            }
        }

        private DelegateCommand showChargeSettingCommand;
        public ICommand ShowChargeSettingCommand
        {
            get
            {
                if (showChargeSettingCommand == null)
                {
                    showChargeSettingCommand = new DelegateCommand(() =>
                    {
                        // Saving in ChargeTypeSettingVM sends ChargeTypeUpdated, which reloads
                        // ChargeTypeInfoList through the handler registered below.
                        ViewBaseHelper.UIVisualService.ShowDialog("ChargeTypeSettingView", new ChargeTypeSettingVM());
                    });
                }
                return showChargeSettingCommand;
            }
        }

        /// <summary>
        /// Each notice reloads only the one list it concerns. The charge-line reload respects the
        /// current disposal-type selection.
        /// </summary>
        public void SetMessage()
        {
            //处置项目信息-处置类型改变-
            Messenger.Default.Register<object>(this, AppMessageHelper.DisposalRecordMessageTypes.DisposalTypeUpdated, (p) =>
            {
                InitDisposalType();
            });

            //处置项目信息-收费类型改变-
            Messenger.Default.Register<object>(this, AppMessageHelper.ChargeMessageTypes.ChargeTypeUpdated, (p) =>
            {
                InitChargeType();
            });

            //处置项目信息-处置-添加项-改变-
            Messenger.Default.Register<object>(this, AppMessageHelper.DisposalRecordMessageTypes.DisposalConfigUpdated, (p) =>
            {
                InitDisposalConfig();
            });
        }

    }
}
