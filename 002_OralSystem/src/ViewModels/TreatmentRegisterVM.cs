/*
 * Drives the treatment-registration navigator: a tree of today's and the last week's visits, a
 * search over all visits, and edit and delete commands checked against the visit's doctor.
 * SelectedTreatmentInfo is the hub. Setting it records LastTreatmentInfoID, publishes the visit
 * and its patient through PatientHelper, and sends a SelectChangeed message carrying the patient.
 * Reloads go through InitData, which rebuilds the tree and then reselects by LastTreatmentInfoID
 * or falls back to the first visit. Unloading the view clears the helper's current visit.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using OralSystem.Helpers;
using OralSystem.Models;
using GalaSoft.MvvmLight.Command;
using MVVM;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 就诊导航
    /// </summary>
    public class TreatmentRegisterVM : CustomViewModelBase
    {
        #region 属性
        private ObservableCollection<TreeViewData> treeViewDatas { get; set; }
        public ObservableCollection<TreeViewData> TreeViewDatas
        {
            get { return treeViewDatas; }
            set
            {
                treeViewDatas = value;
                // Needed because the whole collection is replaced on every reload and every
                // search.
                RaisePropertyChanged("TreeViewDatas");
            }
        }

        /// <summary>
        /// 通过初始化获取到分组的就诊信息
        /// </summary>
        public ObservableCollection<TreatmentInfoModel> TreatmentInfoList { get; set; }
        /// <summary>
        /// 当前选中的就诊信息
        /// </summary>
        private TreatmentInfoModel _selectedTreatmentInfo;
        /// <summary>
        /// 当前选中的就诊信息
        /// </summary>
        public TreatmentInfoModel SelectedTreatmentInfo
        {
            get { return _selectedTreatmentInfo; }
            set
            {
                // There is no equality check, so every assignment, even of the same visit, updates
                // the helper and sends the message again.
                this._selectedTreatmentInfo = value;
                // Remembered so that a reload reselects this visit (0: none, the first one is taken).
                this.LastTreatmentInfoID = value == null ? 0 : value.ID;
                // 赋值
                PatientHelper.CurrentTreatInfo = this._selectedTreatmentInfo;
                // A null selection clears CurrentTreatInfo but leaves PatientHelper.CurrentPatient
                // and any listeners on the previous patient.
                if (_selectedTreatmentInfo != null)
                {
                    _selectedTreatmentInfo.IsSelectedItem = true;// 将选中的属性设置为true，防止集合中的代码和不是同一个引用导致选中变成false
                    PatientHelper.CurrentPatient = _selectedTreatmentInfo.Patient;
                    // The payload is the patient, and PatientInfoVM handles this token by showing
                    // that patient.
                    Messenger.Default.Send<object>(
                        _selectedTreatmentInfo.Patient
                        , AppMessageHelper.TreatmentInfoMessageTypes.SelectChangeed);
                }
            }
        }

        /// <summary>
        /// 当前选中的就诊ID
        /// </summary>
        public int LastTreatmentInfoID { get; set; }

        #endregion

        #region 编辑就诊集合
        private ICommand editPatientCommand;
        /// <summary>
        /// 编辑就诊集合命令
        /// </summary>
        public ICommand EditPatientCommand
        {
            get
            {
                if (this.editPatientCommand == null)
                    this.editPatientCommand = new RelayCommand(() =>
                    {
                        // Doctor must be present because the permission check below reads its ID.
                        if (this.SelectedTreatmentInfo == null || this.SelectedTreatmentInfo.Doctor == null)
                        {
                            MessageBox.Show("请选择要编辑的用户！");
                            return;
                        }
                        // Passing the visit's doctor ID lets holders of either the all-records
                        // right or the right tied to that doctor edit.
                        if (AuthorityHelper.ValidateAllOrSpecified
                            ("修改所有就诊登记信息"
                            , "修改指定医生的就诊登记信息"
                            , SelectedTreatmentInfo.Doctor.ID.ToString()))
                        {
                            if (SelectedTreatmentInfo != null && SelectedTreatmentInfo.Patient != null)
                            {
                                // 防止直接修改原来的数据
                                var info = ReflectHelper.Copy(this.SelectedTreatmentInfo) as TreatmentInfoModel;
                                // A copy that is not a TreatmentInfoModel gives null and no dialog
                                // opens; otherwise the dialog edits the copy.
                                if (info != null)
                                {
                                    // No reload happens here; the tree refreshes when an
                                    // InsertedOrUpdate message arrives.
                                    ViewBaseHelper.UIVisualService.ShowDialog("AgainTreatView", new AgainTreatVM
                                    {
                                        Info = info
                                    });
                                }
                            }
                        }
                    });
                return this.editPatientCommand;
            }
        }
        #endregion

        #region 删除用户的命令
        private ICommand deletePatientCommand;
        /// <summary>
        /// 删除用户的命令
        /// </summary>
        public ICommand DeletePatientCommand
        {
            get
            {
                if (this.deletePatientCommand == null)
                    this.deletePatientCommand = new RelayCommand(() =>
                    {
                        // Uses a prompt instead of the MessageBox used for editing, and the same
                        // doctor requirement applies because of the permission check.
                        if (this.SelectedTreatmentInfo == null || this.SelectedTreatmentInfo.Doctor == null)
                        {
                            AppPromptHelper.Prompt("请选择要删除的就诊信息！");
                            return;
                        }
                        if (AuthorityHelper.ValidateAllOrSpecified
                            ("删除所有就诊登记信息"
                            , "删除指定医生的就诊登记信息"
                            , SelectedTreatmentInfo.Doctor.ID.ToString()))
                        {
                            if (this.SelectedTreatmentInfo != null
                                && this.SelectedTreatmentInfo.Patient != null && this.SelectedTreatmentInfo.Patient.BaseInfo != null)
                            {
                                // Declining returns with nothing deleted. The delete call below
                                // removes the visit by its own ID.
                                if (AppPromptHelper.PromptWithReturn(string.Format("您确定要删除患者 {0} 吗?", this.SelectedTreatmentInfo.Patient.BaseInfo.Name)) == false)
                                    return;
                                // 从数据库删除当前患者的所有信息
                                bool isDelete = TreatRegisterHelper.DeleteByID(this.SelectedTreatmentInfo.ID.ToString());
                                if (isDelete)
                                {
                                    // The deleted ID can no longer be found, so the reselection
                                    // falls back to the first visit of the first non-empty group.
                                    InitData();
                                }
                            }
                        }


                    });
                return this.deletePatientCommand;
            }
        }
        #endregion

        #region 树形控件的选中事件(为了选中值后再点击链表造成的异常)
        private ICommand treeView_SelectedItemChanged_all;
        /// <summary>
        /// 树形控件的选中事件(为了选中值后再点击链表造成的异常)
        /// </summary>
        public ICommand TreeView_SelectedItemChanged_all
        {
            get
            {
                if (this.treeView_SelectedItemChanged_all == null)
                    this.treeView_SelectedItemChanged_all = new RelayCommand<object>(p =>
                    {
                        if (p is TreatmentInfoModel)
                        {
                            // Any other node clears the selection, and through the setter resets
                            // LastTreatmentInfoID to 0.
                            this.SelectedTreatmentInfo = p as TreatmentInfoModel;
                        }
                        else
                        {
                            this.SelectedTreatmentInfo = null;
                        }
                    });
                return this.treeView_SelectedItemChanged_all;
            }
        }
        #endregion

        #region 查询
        private ICommand queryCommand;
        /// <summary>
        /// 查询项目的命令
        /// </summary>
        public ICommand QueryCommand
        {
            get
            {
                if (this.queryCommand == null)
                    this.queryCommand = new RelayCommand<string>(tag =>
                    {
                        try
                        {
                            // The search replaces both groups with a single expanded "搜索结果" group.
                            TreeViewDatas = new ObservableCollection<TreeViewData>();
                            // 查询全部
                            TreeViewData treeViewData = new TreeViewData();

                            treeViewData.IsExpend = true;
                            treeViewData.Header = "搜索结果";
                            // 执行查询操作
                            var treatInfoList = TreatRegisterHelper.Get_TreatmentInfo(null, null);
                            // Uses the same matching rules as the patient search: tag inside name,
                            // phone or case number, or equal to the name shorthand ignoring case.
                            // Results keep the helper's order.
                            foreach (var item in treatInfoList.Where(
                                p =>
                                    p.Patient.BaseInfo.Name.Contains(tag)
                                    || p.Patient.BaseInfo.NameLogogram.ToUpper() == tag.ToUpper()
                                    || p.Patient.BaseInfo.Phone.Contains(tag)
                                    || p.Patient.CaseModel.CaseNumber.Contains(tag)))
                                treeViewData.TreatInfoList.Add(item);
                            treeViewData.Count = treeViewData.TreatInfoList.Count;
                            TreeViewDatas.Add(treeViewData);//添加数据源）
                            // Reselection tries the previous visit ID first, so the current visit
                            // stays selected if it is among the results.
                            this.InitSelectTreatmentInfo();
                        }
                        catch (Exception ex)
                        {
                            // The group is added only after filling, so a failed search leaves an
                            // empty tree.
                            LogHelper.CreateLog("搜索患者失败", ex);
                        }
                    });

                return this.queryCommand;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public TreatmentRegisterVM()
        {
            // Loading in the constructor also selects a visit, which sends the first
            // SelectChangeed message.
            this.InitData();
        }
        #endregion

        #region 数据绑定
        #region 界面卸载的方法
        /// <summary>
        /// 界面卸载的方法
        /// </summary>
        /// <param name="obj"></param>
        protected override void UnLoadedCommandCallback(object obj)
        {
            base.UnLoadedCommandCallback(obj);
            // Afterwards PatientHelper reports no current visit once this view is unloaded.
            PatientHelper.CurrentTreatInfo = null;
        }
        #endregion

        #region 初始化数据
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // Order matters: InitSelectTreatmentInfo searches TreeViewDatas, so the tree has to be
            // built first.
            this.InitTreeViewDataSource(false);
            this.InitSelectTreatmentInfo();
        }
        #endregion

        #region 初始化当前选中的就诊
        /// <summary>
        /// 初始化当前选中的就诊
        /// </summary>
        private void InitSelectTreatmentInfo()
        {
            try
            {
                // 首先通过最近选中的ID来设置 (a visit no longer listed, e.g. deleted, is not kept)
                this.SelectedTreatmentInfo = FindTreatmentInfoByID(this.LastTreatmentInfoID);
                // 如果之前选中的信息不存在，就取第一条
                if (this.SelectedTreatmentInfo == null)
                {
                    // Example: today's group is empty and the week group has visits. Today's group
                    // is collapsed, then the week group's first visit is selected, its group is
                    // expanded, and the method returns.
                    foreach (var item in this.TreeViewDatas)
                    {
                        // Groups with no visits stay collapsed; groups after the chosen one keep
                        // their earlier expansion state.
                        item.IsExpend = false;
                        foreach (var item2 in item.TreatInfoList)
                        {
                            this.SelectedTreatmentInfo = item2;
                            item.IsExpend = true;
                            return;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("初始化就诊信息出错", ex);
            }
        }
        #endregion

        #region 根据ID查找就诊信息
        /// <summary>
        /// 根据ID查找就诊信息，并展开其所在的分组
        /// </summary>
        /// <param name="id">就诊信息的ID</param>
        /// <returns></returns>
        private TreatmentInfoModel FindTreatmentInfoByID(int id)
        {
            // Groups are collapsed as they are passed, and a match expands its own group and
            // returns at once. The first match wins, so a visit listed in two groups is found in
            // the earlier one.
            foreach (var item in this.TreeViewDatas)
            {
                item.IsExpend = false;
                foreach (var item2 in item.TreatInfoList)
                {
                    if (item2.ID == id)
                    {
                        item.IsExpend = true;
                        return item2;
                    }
                }
            }
            // Null when the ID is in no group, which sends the caller to its fallback; by then
            // every group has been collapsed.
            return null;
        }
        #endregion

        #region 初始化数据源
        /// <summary>
        /// 从数据库或缓存中初始化树形控件的数据源
        /// </summary>
        /// <param name="isAddOrDelete">是否因为添加加操作或删除操作而进行的界面更新</param>
        private void InitTreeViewDataSource(bool isAddOrDelete)
        {
            try
            {
                // Errors after this point are logged and leave whatever groups were already added.
                TreeViewDatas = new ObservableCollection<TreeViewData>();

                // 当天的患者信息
                TreeViewData treeViewData = new TreeViewData();
                treeViewData.Header = "今日就诊";
                // Today's range uses the current moment for both bounds; how that maps to a day is
                // left to the helper.
                treeViewData.TreatInfoList = TreatRegisterHelper.Get_TreatmentInfo(DateTime.Now, DateTime.Now);
                treeViewData.Count = treeViewData.TreatInfoList.Count;
                // Today's group starts expanded and the week group collapsed, though reselection
                // may change both.
                treeViewData.IsExpend = true;
                TreeViewDatas.Add(treeViewData);

                // 最近一周就诊情况
                treeViewData = new TreeViewData();
                treeViewData.Header = "最近一周就诊";
                // The range starts six days before now and ends now.
                treeViewData.TreatInfoList = TreatRegisterHelper.Get_TreatmentInfo(DateTime.Now.AddDays(-6), DateTime.Now);
                treeViewData.Count = treeViewData.TreatInfoList.Count;
                treeViewData.IsExpend = false;
                TreeViewDatas.Add(treeViewData);
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", ex);
            }
        }
        #endregion

        #region 设置消息的处理机制
        /// <summary>
        /// 设置消息的处理机制
        /// </summary>
        public override void SetMessage()
        {
            // The base registrations run first. Both messages below trigger a full InitData, which
            // keeps the previous visit selected if it still exists and ignores the string payload.
            base.SetMessage();
            // 这里的逻辑应该是，在完成之后发送添加的请求,然后刷新界面
            Messenger.Default.Register<string>(this, AppMessageHelper.TreatmentInfoMessageTypes.InsertedOrUpdate, p =>
            {
                InitData();
            });

            Messenger.Default.Register<string>(this, AppMessageHelper.PatientMessageTypes.AddPatientCompleted, p =>
            {
                InitData();
            });
        }
        #endregion
        #endregion
    }
}
