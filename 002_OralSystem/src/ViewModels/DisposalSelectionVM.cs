/*
 * Lets the user pick one configured disposal item, optionally filtered by type, and copy its name,
 * price and charge type onto the record held in SelectDisposalConfig. Setting SelectDisposalType
 * reloads DisposalConfigInfoList for that type. The extra entry that InitDisposalType puts first
 * in the type list is handled the same as no selection. SelectCommand keeps at most one chosen
 * item in DisposalConfigInfoList_add, and SaveCommand writes that item onto the record and closes
 * the window. ShowSelectionCommand opens the charge settings dialog and reloads types and items
 * afterwards.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MVVM;
using MVVM.Commands;
using OralSystem.Helpers;
using OralSystem.Models;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace OralSystem.ViewModels
{
    public class DisposalSelectionVM : ObservableObject
    {
        /// <summary>
        /// Rebuilt by InitDisposalType, which adds a leading catch-all entry that exists only in
        /// this list.
        /// </summary>
        private ObservableCollection<DisposalTypeModel> disposalTypeInfoList = new ObservableCollection<DisposalTypeModel>();

        public ObservableCollection<DisposalTypeModel> DisposalTypeInfoList
        {
            get { return disposalTypeInfoList; }
            set { disposalTypeInfoList = value; RaisePropertyChanged("DisposalTypeInfoList"); }
        }

        private ObservableCollection<DisposalConfigModel> disposalConfigInfoList = new ObservableCollection<DisposalConfigModel>();

        public ObservableCollection<DisposalConfigModel> DisposalConfigInfoList
        {
            get { return disposalConfigInfoList; }
            set { disposalConfigInfoList = value; RaisePropertyChanged("DisposalConfigInfoList"); }
        }

        /// <summary>
        /// Holds the pending choice; SelectCommand keeps it at no more than one item.
        /// </summary>
        private ObservableCollection<DisposalConfigModel> disposalConfigInfoList_add = new ObservableCollection<DisposalConfigModel>();

        public ObservableCollection<DisposalConfigModel> DisposalConfigInfoList_add
        {
            get { return disposalConfigInfoList_add; }
            set { disposalConfigInfoList_add = value; RaisePropertyChanged("DisposalConfigInfoList_add"); }
        }

        private DisposalTypeModel selectDisposalType;

        public DisposalTypeModel SelectDisposalType
        {
            get { return selectDisposalType; }
            // InitDisposalConfig runs before the change is raised, so the item list is already
            // filtered when the view reacts to the new type.
            set { selectDisposalType = value; InitDisposalConfig(); RaisePropertyChanged("SelectDisposalType"); }
        }

        private DisposalRecordModel selectDisposalConfig;

        /// <summary>
        /// SaveCommand writes into this object directly rather than producing a new record.
        /// </summary>
        public DisposalRecordModel SelectDisposalConfig
        {
            get { return selectDisposalConfig; }
            set { selectDisposalConfig = value; RaisePropertyChanged("SelectDisposalConfig"); }
        }

        private DelegateCommand<DisposalConfigModel> selectCommand = null;

        public ICommand SelectCommand
        {
            get
            {
                if (selectCommand == null)
                    selectCommand = new DelegateCommand<DisposalConfigModel>
                        (p =>
                        {
                            if (DisposalConfigInfoList_add != null)
                            {
                                // A null parameter leaves the earlier choice in place.
                                if (p != null)
                                {
                                    // Clearing before adding makes the latest click replace the
                                    // previous choice.
                                    DisposalConfigInfoList_add.Clear();
                                    DisposalConfigInfoList_add.Add(p);
                                }
                            }
                        });
                return selectCommand;
            }
        }

        private DelegateCommand<Window> saveCommand = null;

        public ICommand SaveCommand
        {
            get
            {
                if (saveCommand == null)
                    saveCommand = new DelegateCommand<Window>
                        (p =>
                            {
                                if (DisposalConfigInfoList_add != null)
                                {
                                    // With no choice made the record stays unchanged, but the
                                    // window still closes below.
                                    if (DisposalConfigInfoList_add.Count > 0)
                                    {
                                        var item = DisposalConfigInfoList_add[0];
                                        SelectDisposalConfig.DisposalName = item.DisposalName;
                                        SelectDisposalConfig.DisposalPrice = item.DisposalPrice;
                                        SelectDisposalConfig.ChargeType = item.ChargeType;
                                    }
                                }
                                p.Close();
                            });
                return saveCommand;
            }
        }

        #region 重定义配置

        private DelegateCommand showSelectionCommand;

        public ICommand ShowSelectionCommand
        {
            get
            {
                if (showSelectionCommand == null)
                    showSelectionCommand = new DelegateCommand(() =>
                    {
                        ViewBaseHelper.UIVisualService.ShowDialog("DisposalChargeSettingView", new DisposalChargeSettingVM());
                        // The settings may have changed the types and items.
                        InitDataSource();
                    });
                return showSelectionCommand;
            }
        }

        #endregion 重定义配置

        public DisposalSelectionVM()
        {
            InitDataSource();
        }

        /// <summary>
        /// A load error is logged, and whichever lists were already assigned stay as they are.
        /// </summary>
        private void InitDataSource()
        {
            try
            {
                InitDisposalType();
                InitDisposalConfig();
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog(ex: ex);
            }
        }

        private void InitDisposalConfig()
        {
            if (SelectDisposalType == null)//初次打开界面
            {
                DisposalConfigInfoList = DisposalConfigHelper.GetDataListFromDB_config();
            }
            else if (SelectDisposalType != null && SelectDisposalType.TypeName != "全部")
            {
                // Filtered load by the selected type's name.
                DisposalConfigInfoList = DisposalConfigHelper.GetDataListFromDB_config(SelectDisposalType.TypeName);
            }
            else
            {
                // The catch-all entry lands here and loads every item, the same as having no
                // selection.
                DisposalConfigInfoList = DisposalConfigHelper.GetDataListFromDB_config();
            }
        }

        private void InitDisposalType()
        {
            // A new collection is built each time, so a type object selected earlier is no longer
            // one of its entries.
            DisposalTypeInfoList = new ObservableCollection<DisposalTypeModel>();
            DisposalTypeInfoList.Add(new DisposalTypeModel() { TypeName = "全部" });
            foreach (var item in DisposalConfigHelper.GetDataListFromDB_type())
            {
                DisposalTypeInfoList.Add(item);
            }
        }

        #region 消息

        public void SetMessage()
        {
        }

        #endregion
    }
}
