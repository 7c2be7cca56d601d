/*
 * Lists the external processing orders and shows the detail rows of the order picked in the list.
 * SetMessage subscribes before the first load. Every patient change, treatment selection change,
 * or insert, delete or update notice from the factory dialogs reloads the list and clears the
 * details. EditCommand and AddCommand open the edit and add dialogs after permission checks; the
 * edit dialog gets a copy of the order and its rows padded to four.
 */
using GalaSoft.MvvmLight.Messaging;
using MVVM.Commands;
using MVVM.ViewBaseHelper;
using OralSystem.Helpers;
using OralSystem.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 病人外加工信息的根VM
    /// </summary>
    class FactoryRootVM : WorkspaceViewModel
    {
        #region 属性
        /// <summary>
        /// 病人外加工信息列表
        /// </summary>
        private ObservableCollection<FactoryInfoModel> factoryInfolList = new ObservableCollection<FactoryInfoModel>();

        /// <summary>
        /// 病人外加工信息列表
        /// </summary>
        public ObservableCollection<FactoryInfoModel> FactoryInfoList
        {
            get { return factoryInfolList; }
            set
            {
                factoryInfolList = value;
                OnPropertyChanged("FactoryInfoList");
            }
        }

        /// <summary>
        /// 病人加工详细信息
        /// </summary>
        private ObservableCollection<FactoryDetailModel> detailInfoList = new ObservableCollection<FactoryDetailModel>();

        /// <summary>
        /// 病人加工详细信息
        /// </summary>
        public ObservableCollection<FactoryDetailModel> DetailInfoList
        {
            get { return detailInfoList; }
            set
            {
                detailInfoList = value;
                OnPropertyChanged("DetailInfoList");
            }
        }
        #endregion

        #region 构造函数
        public FactoryRootVM()
        {
            SetMessage();
            InitDataSource();
        }

        #endregion

        #region 方法
        /// <summary>
        /// 初始化数据源
        /// </summary>
        private void InitDataSource()
        {
            // Reloads the full list from the database. DetailInfoList is emptied so it never shows
            // rows of an order that may no longer be selected.
            FactoryInfoList = FactoryHelper.GetDataListFromDB();
            DetailInfoList = new ObservableCollection<FactoryDetailModel>();
        }

        private void SetMessage()
        {
            // Every message type triggers the same reload and ignores its payload. This VM is
            // registered as the recipient.
            Messenger.Default.Register<object>(this, AppMessageHelper.PatientMessageTypes.ChangePatient, (p) =>
            {
                InitDataSource();
            });

            Messenger.Default.Register<object>(this, AppMessageHelper.TreatmentInfoMessageTypes.SelectChangeed, (p) =>
            {
                InitDataSource();
            });
            
            Messenger.Default.Register<object>(this, AppMessageHelper.FactoryMessageTypes.InsertCompleted, (p) =>
            {
                InitDataSource();
            });

            Messenger.Default.Register<object>(this, AppMessageHelper.FactoryMessageTypes.DeleteCompleted, (p) =>
            {
                InitDataSource();
            });

            Messenger.Default.Register<object>(this, AppMessageHelper.FactoryMessageTypes.UpdateCompleted, (p) =>
            {
                InitDataSource();
            });
        }

        /// <summary>
        /// Pads the order's saved rows with blank ones up to four, matching the four input lines of
        /// the add dialog. Example: one saved row gets three blank rows added, while five rows stay
        /// five. A null result is returned as null without padding.
        /// </summary>
        private ObservableCollection<FactoryDetailModel> SetDetaillList(string factoryEncode)
        {
            ObservableCollection<FactoryDetailModel> detaillList = FactoryHelper.GetDataListFromDB_Detail(factoryEncode);
            try
            {
                if (detaillList != null)
                {
                    while (detaillList.Count < 4)
                    {
                        detaillList.Add(new FactoryDetailModel());
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("初始化外工厂细节出错", ex);
            }
            return detaillList;
        }
        #endregion

        #region 命令
        /// <summary>
        /// Receives the selected order from the view as its parameter.
        /// </summary>
        private DelegateCommand<FactoryInfoModel> editCommand;
        /// <summary>
        /// 编辑外加工信息的命令
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                if (editCommand == null)
                    editCommand = new DelegateCommand<FactoryInfoModel>(
                        p =>
                        {
                            // The dialog works on the copy made by ReflectHelper.Copy, not on the
                            // list's instance.
                            FactoryInfoModel temp = (FactoryInfoModel)ReflectHelper.Copy(p);
                            // Nothing selected, or an order with no doctor (it cannot be checked
                            // against the per-doctor permission): nothing to edit.
                            if (temp != null && temp.Doctor != null)
                            {
                                // Either permission is enough: the one for all orders, or the one
                                // for a specified doctor, checked against the order's doctor ID.
                                if (AuthorityHelper.ValidateAllOrSpecified("修改所有的外加工信息", "修改指定医生的外加工信息", temp.Doctor.ID.ToString()))
                                {
                                    UIVisualService.ShowDialog("EditFactoryInfoView", new EditFactoryInfoVM()
                                    {
                                        CurrentInfoModel = temp,
                                        DetaillList = SetDetaillList(temp.FactoryEncode)
                                    });
                                }
                            }
                        });
                return editCommand;
            }
        }

        private DelegateCommand addCommand;
        /// <summary>
        /// 新增病人外加工信息的命令
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                if (addCommand == null)
                    addCommand = new DelegateCommand(
                        () =>
                        {
                            // Adding needs a current treatment, because AddFactoryInfoVM takes
                            // that treatment's doctor as the default.
                            if (!PatientHelper.IsCurrentTreatInfoNull())
                            {
                                // No doctor ID is passed here; the add dialog narrows its doctor
                                // list by the same two permissions.
                                if (AuthorityHelper.ValidateAllOrSpecified("新增所有医生的外加工信息", "新增指定医生的外加工信息"))
                                {
                                    UIVisualService.ShowDialog("AddFactoryInfoView", new AddFactoryInfoVM());
                                }
                            }
                            else
                            {
                                AppPromptHelper.PromptNullTreatmentInfo();
                            }
                        });
                return addCommand;
            }
        }


        private DelegateCommand<FactoryInfoModel> selectionChangedCommand;
        /// <summary>
        /// 当选择病人外加工信息列表中的项发生改变时执行的命令
        /// </summary>
        public ICommand SelectionChangedCommand
        {
            get
            {
                if (selectionChangedCommand == null)
                    selectionChangedCommand = new DelegateCommand<FactoryInfoModel>(
                        p =>
                        {
                            if (p != null)
                            {
                                // A fresh collection is set rather than the old one being cleared,
                                // which raises DetailInfoList's change notification. A null
                                // selection leaves the old rows on screen.
                                DetailInfoList = new ObservableCollection<FactoryDetailModel>();

                                ObservableCollection<FactoryDetailModel> detailList
                                    = FactoryHelper.GetDataListFromDB_Detail(p.FactoryEncode);
                                // Unlike the edit path, the rows are shown exactly as loaded, with
                                // no padding.
                                foreach (FactoryDetailModel info in detailList)
                                {
                                    DetailInfoList.Add(info);
                                }

                            }
                        });
                return selectionChangedCommand;
            }
        }
        #endregion

    }
}
