/*
 * Edits the list of disposal types, behind a permission check in the constructor; without the
 * permission InfoList stays empty. AddCommand appends a blank type in memory only. DeleteCommand
 * removes a type from the database first, and from the list only if that succeeded. SaveCommand
 * writes every type back, and only a save with no failures broadcasts DisposalTypeUpdated, shows
 * the success box and closes the window.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using MVVM.ViewBaseHelper;
using OralSystem.Helpers;
using OralSystem.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace OralSystem.ViewModels
{
    public class DisposalTypeSettingVM : ObservableObject
    {
        private ObservableCollection<DisposalTypeModel> infoList = new ObservableCollection<DisposalTypeModel>();

        public ObservableCollection<DisposalTypeModel> InfoList
        {
            get { return infoList; }
            set { infoList = value; RaisePropertyChanged("InfoList"); }
        }

        private MVVM.Commands.DelegateCommand<Window> saveCommand = null;

        public ICommand SaveCommand
        {
            get
            {
                if (saveCommand == null)
                    saveCommand = new MVVM.Commands.DelegateCommand<Window>
                        (p =>
                        {
                            // One result per type; a single false keeps the window open and sends
                            // no message.
                            List<bool> resultList = new List<bool>();
                            foreach (var item in InfoList)
                            {
                                // Every entry goes through UpdateOrInsert_type, including rows
                                // that AddCommand added blank.
                                var result = DisposalConfigHelper.UpdateOrInsert_type(item);
                                resultList.Add(result);
                            }
                            if (resultList.Contains(false))
                            {
                            }
                            else
                            {
                                Messenger.Default.Send<object>(null, AppMessageHelper.DisposalRecordMessageTypes.DisposalTypeUpdated);
                                MessageBox.Show("保存成功");
                                p.Close();
                            }
                        });
                return saveCommand;
            }
        }

        private MVVM.Commands.DelegateCommand addCommand = null;

        public ICommand AddCommand
        {
            get
            {
                if (addCommand == null)
                    addCommand = new MVVM.Commands.DelegateCommand(() =>
                        {
                            // Exists only in the list until SaveCommand passes it to the database.
                            InfoList.Add(new DisposalTypeModel());
                        });
                return addCommand;
            }
        }

        private MVVM.Commands.DelegateCommand<object> deleteCommand = null;

        public ICommand DeleteCommand
        {
            get
            {
                if (deleteCommand == null)
                    deleteCommand = new MVVM.Commands.DelegateCommand<object>
                        (p =>
                        {
                            // Parameters that are not a DisposalTypeModel are ignored.
                            var model = p as DisposalTypeModel;
                            if (model != null)
                            {
                                // The delete hits the database at once, not at Save, and the row
                                // leaves the list only if it succeeded.
                                if (DisposalConfigHelper.DeleteDataFromDB_type(model))
                                    InfoList.Remove(model);
                            }
                        });
                return deleteCommand;
            }
        }

        public DisposalTypeSettingVM()
        {
            // Loading runs only when this check returns true.
            var validateResult = AuthorityHelper.ValidateAuthority("配置处置类型", "权限不足，请联系管理员！");
            if (validateResult)
            {
                InitDataSource();
            }
        }

        private void InitDataSource()
        {
            InfoList = DisposalConfigHelper.GetDataListFromDB_type();
        }

        #region 消息

        public void SetMessage()
        {
        }

        #endregion
    }
}
