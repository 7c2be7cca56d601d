/*
 * Edits the list of charge types in a dialog. The list is loaded once on construction. Add appends
 * a blank row in memory only; Delete removes a row from the database at once; Save writes every
 * row back. A fully successful save sends ChargeTypeUpdated, so other views such as
 * DisposalChargeSettingVM reload their charge-type lists, and then closes the dialog window passed
 * as the parameter.
 */
using OralSystem.Helpers;
using OralSystem.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using MVVM.Commands;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
namespace OralSystem.ViewModels
{
	 public  class ChargeTypeSettingVM: ObservableObject
    {
        private ObservableCollection<ChargeTypeConfigModel> infoList = new ObservableCollection<ChargeTypeConfigModel>();

        public ObservableCollection<ChargeTypeConfigModel> InfoList
        {
            get { return infoList; }
            set { infoList = value; 
            this.RaisePropertyChanged("InfoList"); }
        }

        public ChargeTypeSettingVM()
        {
            this.InitDataSource();
        }

        private void InitDataSource()
        {
            this.InfoList = ChargeConfigHelper.GetDataListFromDB_type();
        }

       

        private DelegateCommand<Window> saveCommand;
        public ICommand SaveCommand
        {
            get
            {
                if (saveCommand == null)
                {
                    saveCommand = new DelegateCommand<Window>((p) =>
                    {
                        // Collects one result per written row. The save counts as successful only
                        // if no write returned false. An empty list, or one holding only the
                        // placeholder, therefore also reports success and closes.
                        List<bool> iscompleted = new List<bool>();
                        foreach (ChargeTypeConfigModel model in InfoList)
                        {
                            // Each row is written whether or not it changed, except the
                            // "默认类型" placeholder that the helper appends (ID 0).
                            if (model.TypeID == 0 && model.TypeName == "默认类型") continue;
                            iscompleted.Add(ChargeConfigHelper.UpdateOrInsert_type(model));
                        }

                        // If any write fails, no notice or message is sent and the window stays
                        // open. Rows already written stay written.
                        if (!iscompleted.Contains(false))
                        {
                            //处置项目信息-冲药费-收费类型下拉项改变-
                            Messenger.Default.Send<object>(null, AppMessageHelper.ChargeMessageTypes.ChargeTypeUpdated);

                            MessageBox.Show("保存成功");
                            p.Close();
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
                        // The new row exists only in memory until Save writes it.
                        InfoList.Add(new ChargeTypeConfigModel());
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
                        ChargeTypeConfigModel temp = p as ChargeTypeConfigModel;
                        if (temp != null)
                        {
                            // Deletes from the database at once (after the helper's confirmation)
                            // without waiting for Save.
                            if (ChargeConfigHelper.DeleteDataFromDB_type(temp))
                            {
                                // The row leaves the list only when the database delete reports
                                // success.
                                InfoList.Remove(temp);
                            }
                        }
                    });
                }
                return deleteCommand;
            }
        }

        public void SetMessage()
        { }

    }
}
