/*
 * Backs the expense record screen. It loads the cashiers, the expense types and the expense
 * records in the base class's StartTime to EndTime range, and writes changed rows back through
 * ExpendHelper. Each record is linked to the loaded type and cashier objects so the grid's lists
 * can show them. Save and delete need the 编辑支出信息 right, and an ExpendTypeChanged message reloads
 * the types and then the records.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using MVVM.Commands;
using OralSystem.Models;
using OralSystem.Helpers;
using GalaSoft.MvvmLight.Command;
using MVVM;
using OralSystem.ViewModels;

namespace OralSystem.ViewModels
{
    public class ExpendManagementVM : BaseSatisticsVM
    {
        private ObservableCollection<ExpendModel> infolList;
        /// <summary>
        /// 支出记录信息eDGdata
        /// </summary>
        public ObservableCollection<ExpendModel> InfoList
        {
            set { infolList = value; RaisePropertyChanged("InfoList"); }
            get { return infolList; }
        }

        private ObservableCollection<ExpendTypeModel> _expendTypeList;
        /// <summary>
        /// 支出类别列表
        /// </summary>
        public ObservableCollection<ExpendTypeModel> ExpendTypeList
        {
            get { return _expendTypeList; }
            set { _expendTypeList = value; RaisePropertyChanged("ExpendTypeList"); }
        }

        public ExpendManagementVM()
        {
            InitDataSource();
        }

        #region 初始化  数据源

        private void InitDataSource()
        {
            // The order matters because InitInfoList looks up each record's type and person in the
            // two lists that are loaded first.
            InitCashierList();
            InitExpendTypeList();
            InitInfoList();
        }

        /// <summary>
        /// 从数据库获得出纳员信息列表
        /// </summary>
        void InitCashierList()
        {
            CashierList = EmployeeHelper.GetCashierList(false);
        }

        /// <summary>
        /// 初始化  支出类别列表
        /// </summary>
        void InitExpendTypeList()
        {
            ExpendTypeList = ExpendHelper.QueryDataList_expendType(false);
        }

        /// <summary>
        /// 从数据库获得信息列表
        /// </summary>
        void InitInfoList()
        {
            InfoList = ExpendHelper.QueryDataList_info(StartTime, EndTime);
            // The grid's pickers show a row's date, type and person only when the row holds the
            // date and the lists' own instances.
            foreach (ExpendModel item in InfoList)
            {
                item.ExpendDateTime = Convert.ToDateTime(item.ExpendDate);
                // For example, a record whose ExpendType has TypeID 3 gets the ExpendTypeList
                // entry with TypeID 3, and with no match it keeps the object it was loaded with.
                // The same holds for the person, matched by ID.
                item.ExpendType = ExpendTypeList.FirstOrDefault(t => t.TypeID == item.ExpendType.TypeID) ?? item.ExpendType;
                item.ResponsiblePerson = CashierList.FirstOrDefault(e => e.ID == item.ResponsiblePerson.ID) ?? item.ResponsiblePerson;
                // The flag is cleared last, so every row starts the screen as unchanged and the
                // next save writes only rows edited afterwards.
                item.IsChanged = false;
            }
        }
        #endregion

        private void SaveInfoList()
        {
            // The list is seeded with true, so a save with no changed rows still counts as
            // successful and reloads the list.
            List<bool> boolList = new List<bool>() { true };
            foreach (ExpendModel item in InfoList)
            {
                if (item.IsChanged)
                {
                    boolList.Add(ExpendHelper.InsertOrUpdate_info(item));
                    // The flag is cleared whether or not that row's write succeeded.
                    item.IsChanged = false;
                }
            }

            if (boolList.Contains(false))
                AppPromptHelper.PromptSaveFailed();
            else
            {
                AppPromptHelper.PromptSaveSuccessfully();
                // After a full success, the records are read again for the current range.
                InitInfoList();
            }
        }

        protected override void SaveCommandCallback(FrameworkElement obj)
        {
            if (!AuthorityHelper.ValidateAuthority("编辑支出信息"))
                return;

            // The grid is validated as a whole, and an invalid grid stops the save before anything
            // is written.
            if (AppValidateHelper.IsValidDataGrid(obj))
                SaveInfoList();
            else
                AppPromptHelper.Prompt("数据无效，保存失败");
        }

        protected override void DeleteCommandCallback(object obj)
        {
            if (!AuthorityHelper.ValidateAuthority("编辑支出信息"))
                return;

            if (obj is ExpendModel)
            {
                ExpendModel model = obj as ExpendModel;
                // The row leaves the list only after the database delete by ExpendID succeeds.
                if (ExpendHelper.Delete_info(model.ExpendID.ToString()))
                    this.InfoList.Remove(model);
            }
        }

        protected override void QueryCommandCallback(Window obj)
        {
            InitInfoList();
        }

        RelayCommand<object> _configExpendTypeCommand;
        /// <summary>
        /// 配置支出类别命令
        /// </summary>
        public RelayCommand<object> ConfigExpendTypeCommand
        {
            get
            {
                if (_configExpendTypeCommand == null)
                    _configExpendTypeCommand = new RelayCommand<object>(
                        (p) =>
                        {
                            //  配置支出类型
                            if (!AuthorityHelper.ValidateAuthority("配置支出类别"))
                                return;
                            MVVM.ViewBaseHelper.UIVisualService.ShowDialog("ConfigExpendTypeView", new ExpendTypeConfigVM());
                        }
                        );
                return _configExpendTypeCommand;
            }
        }

        #region 消息

        public override void SetMessage()
        {
            // Types are reloaded before records so that the records link to the new type objects.
            Messenger.Default.Register<object>(this, AppMessageHelper.ExpendMessageTypes.ExpendTypeChanged,
                p => { InitExpendTypeList(); InitInfoList(); }
                );
        }
        #endregion
    }
}
