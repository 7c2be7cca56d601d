/*
 * Lists the patients who have treatment records today in a single tree group. It also searches all
 * patients, and edits or deletes through dialogs and helper calls guarded by permission codes.
 * Selection is held in three places: SelectedPatient, the CanExcute flag on patient models, and
 * PatientHelper.CurrentTreatInfo. Setting SelectedPatient broadcasts a ChangePatient message that
 * the patient detail view listens for. The tree is rebuilt on construction, after a successful
 * deletion, and when an AddPatientCompleted message arrives. Each rebuild chooses the selection
 * from its flag argument and the helper's current record.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using OralSystem.Models;
using GalaSoft.MvvmLight.Messaging;
using OralSystem.Helpers;
using GalaSoft.MvvmLight.Command;
using OralSystem.Views;
using MVVM;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 最近就诊
    /// </summary>
    public class TodayPeopleVM : GalaSoft.MvvmLight.ViewModelBase
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public TodayPeopleVM()
        {
            this.SetMessage();
            // The first load passes false, so an existing PatientHelper.CurrentTreatInfo is kept
            // rather than replaced by today's first entry.
            this.InitTreeViewDataSource(false);
        }
        #endregion

        #region 属性
        /// <summary>
        /// 树形控件绑定的数据源
        /// </summary>
        private ObservableCollection<TreeViewData> treeViewDatas { get; set; }

        /// <summary>
        /// 树形控件绑定的数据源
        /// </summary>
        public ObservableCollection<TreeViewData> TreeViewDatas
        {
            get { return treeViewDatas; }
            set
            {
                treeViewDatas = value;
                RaisePropertyChanged("TreeViewDatas");
            }
        }

        /// <summary>
        /// 当前选中的患者信息
        /// </summary>
        private PatientModel selectedPatient { get; set; }

        /// <summary>
        /// 当前选中的患者信息
        /// </summary>
        public PatientModel SelectedPatient
        {
            get { return selectedPatient; }
            set
            {
                // Guarded by reference inequality, so assigning the same patient again sends no
                // message and raises no change.
                if (selectedPatient != value)
                {
                    this.selectedPatient = value;
                    // The message is sent before the property change is raised, with the new
                    // patient as its payload.
                    Messenger.Default.Send<object>(selectedPatient, AppMessageHelper.PatientMessageTypes.ChangePatient);
                    RaisePropertyChanged("SelectedPatient");
                }
            }
        }

        #region 编辑患者的命令
        private ICommand editPatientCommand;
        /// <summary>
        /// 编辑患者的命令
        /// </summary>
        public ICommand EditPatientCommand
        {
            get
            {
                if (this.editPatientCommand == null)
                    this.editPatientCommand = new RelayCommand(() =>
                    {
                        //验证权限
                        if (AuthorityHelper.ValidateAuthority("6", "权限不足，无法修改患者！"))
                        {
                            // The permission check runs first, so a user without right "6" gets
                            // the permission prompt even when nothing is selected.
                            if (this.SelectedPatient == null)
                            {
                                MessageBox.Show("请选择要编辑的用户！");
                                return;
                            }
                            else
                            {
                                // 防止直接修改原来的数据
                                var patient = ReflectHelper.Copy(this.SelectedPatient) as PatientModel;

                                // Copy is cast with as, so a result that is not a PatientModel
                                // gives null and no dialog opens.
                                if (patient != null)
                                {
                                    // The dialog's doctor is a new EmployeeModel with only the
                                    // name and ID taken from the patient's base info.
                                    ViewBaseHelper.UIVisualService.ShowDialog("EditPatient"
                                        , new EditPatientVM
                                        {
                                            Patient = patient,
                                            SelectedDoctor = new EmployeeModel() { Name = patient.BaseInfo.MainDoctor, ID = patient.BaseInfo.MainDoctorID }
                                        }
                                    );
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
                        //验证权限
                        if (AuthorityHelper.ValidateAuthority("7", "权限不足，无法删除患者！"))
                        {
                            // As with editing, permission "7" is checked before the selection is.
                            if (this.SelectedPatient == null)
                            {
                                MessageBox.Show("请选择要删除的用户！");
                                return;
                            }
                            else
                            {
                                // BaseInfo must be present, because both the prompt text and the
                                // patient-number comparison read from it.
                                if (this.SelectedPatient != null && this.SelectedPatient.BaseInfo != null)
                                {
                                    // Declining the confirmation returns before anything is
                                    // deleted.
                                    if (AppPromptHelper.PromptWithReturn(string.Format("您确定要删除患者 {0} 吗?", this.SelectedPatient.BaseInfo.Name)) == false)
                                        return;
                                    // 删除当前选中的就诊信息
                                    if (!PatientHelper.IsCurrentTreatInfoNull() && PatientHelper.CurrentTreatInfo.Patient.BaseInfo.PatientNum == this.SelectedPatient.BaseInfo.PatientNum)
                                    {
                                        // Deletes the current treatment record held in
                                        // PatientHelper, only when it is the selected patient's.
                                        string id = PatientHelper.CurrentTreatInfo.ID.ToString();
                                        // The identifier passed is the treatment registration's
                                        // ID, not the patient's.
                                        bool isDelete = TreatRegisterHelper.DeleteByID(id);
                                        if (isDelete)
                                        {
                                            // Only on success; passing true makes the reload
                                            // select the newest of today's records. On failure the
                                            // tree is left as it was.
                                            this.InitTreeViewDataSource(true);
                                        }
                                    }
                                    else
                                    {
                                        // Reached when there is no current treatment record, or
                                        // when it belongs to a different patient number.
                                        AppPromptHelper.Prompt("请选择要删除的元素");
                                    }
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
                        // Selections of any other node type are ignored here.
                        if (p is TreatmentInfoModel)
                        {
                            // The helper's current record is updated even when the patient does
                            // not change, so picking another visit of the same patient still
                            // switches the record that delete acts on.
                            PatientHelper.CurrentTreatInfo = p as TreatmentInfoModel;
                            PatientModel p_model = (p as TreatmentInfoModel).Patient;
                            // This is a reference comparison, so a different model instance for
                            // the same patient counts as a change.
                            if (p_model != this.SelectedPatient)
                            {
                                // Moves the CanExcute flag from the previous patient to the new
                                // one, and keeps the previous reference in lastPatient.
                                lastPatient = this.SelectedPatient;
                                lastPatient.CanExcute = false;
                                this.SelectedPatient = p_model;
                                this.SelectedPatient.CanExcute = true;
                            }
                        }

                    });
                return this.treeView_SelectedItemChanged_all;
            }
        }
        #endregion

        #region 查询命令
        private ICommand queryCommand;
        /// <summary>
        /// 查询所有患者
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
                            // The search replaces the tree with one "所有患者" group, whose results go
                            // into PatientList.
                            TreeViewDatas = new ObservableCollection<TreeViewData>();
                            // 查询全部
                            TreeViewData treeViewData = new TreeViewData();
                            // 执行查询操作
                            List<PatientModel> p_modelList = PatientHelper.GetPatientListFromDB();

                            treeViewData.Header = "所有患者";
                            // A patient matches when the tag occurs in the name, phone or case
                            // number, or equals the name shorthand ignoring case. For example, tag
                            // "zs" matches shorthand "ZS" but not "ZSF". Results are ordered most
                            // recently added first.
                            foreach (var item in p_modelList.Where(p =>
                                p.BaseInfo.Name.Contains(tag)
                                    || p.BaseInfo.NameLogogram.ToUpper() == tag.ToUpper()
                                    || p.BaseInfo.Phone.Contains(tag)
                                    || p.CaseModel.CaseNumber.Contains(tag)
                                    ).OrderByDescending(p => p.BaseInfo.AddTime).ToList())
                            {
                                treeViewData.PatientList.Add(item);
                            }
                            // Selects the first match.
                            if (treeViewData.PatientList.Count > 0)
                            {
                                // Selecting the first match goes through the setter, so it
                                // broadcasts ChangePatient. With no matches, the previous
                                // selection stays.
                                this.SelectedPatient = treeViewData.PatientList[0];
                            }
                            treeViewData.Count = treeViewData.PatientList.Count;
                            TreeViewDatas.Add(treeViewData);//添加数据源）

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
        #endregion

        #region 从数据库获取数据
        /// <summary>
        /// Holds the previously selected patient, set when a tree selection moves to another
        /// patient.
        /// </summary>
        private PatientModel lastPatient;
        /// <summary>
        /// 从数据库或缓存中初始化树形控件的数据源
        /// </summary>
        /// <param name="isAddOrDelete">是否因为添加加操作或删除操作而进行的界面更新</param>
        private void InitTreeViewDataSource(bool isAddOrDelete)
        {
            try
            {
                // A fresh collection is assigned first; if fetching fails, the tree stays empty
                // and the error is only logged.
                TreeViewDatas = new ObservableCollection<TreeViewData>();
                // 当天的患者信息
                TreeViewData treeViewData = new TreeViewData();
                treeViewData.Header = "今日患者";
                // The window runs from now until the same time tomorrow, and records are ordered
                // latest treatment date first.
                var treatInfoListFromDB = TreatRegisterHelper.Get_TreatmentInfo(DateTime.Now, DateTime.Now.AddDays(1));

                foreach (var item in treatInfoListFromDB.OrderByDescending(p => p.TreatDate).ToList())
                {
                    // Both lists are filled in step, so PatientList[i] is the patient of
                    // TreatInfoList[i]. A patient with two records today appears twice.
                    treeViewData.TreatInfoList.Add(item);
                    treeViewData.PatientList.Add(item.Patient);
                }
                // 如果有新增或删除，则默认选中第一个
                if (isAddOrDelete)
                {
                    // After an add or delete, the first record and its patient become current,
                    // replacing the earlier selection. With no records today, the old selection is
                    // left untouched.
                    if (treeViewData.TreatInfoList.Count > 0)
                    {
                        PatientHelper.CurrentTreatInfo = treeViewData.TreatInfoList[0];
                        this.SelectedPatient = treeViewData.PatientList[0];
                        this.SelectedPatient.CanExcute = true;
                    }
                }
                else// 界面的更新，保持当前选中的患者信息
                {
                    // 默认选中第一个 
                    if (PatientHelper.CurrentTreatInfo == null)
                    {
                        // This checks PatientList but reads TreatInfoList[0] as well, which works
                        // because the two lists are always filled together.
                        if (treeViewData.PatientList.Count > 0)
                        {
                            PatientHelper.CurrentTreatInfo = treeViewData.TreatInfoList[0];
                            this.SelectedPatient = treeViewData.PatientList[0];
                            this.SelectedPatient.CanExcute = true;
                        }
                    }
                    else// 否则，保持之前选中的患者不变
                    {
                        // Reselects the patient of the helper's record, which may not be among
                        // today's entries. CanExcute is then set on every listed entry with the
                        // same patient number, so duplicates are all flagged.
                        this.SelectedPatient = PatientHelper.CurrentTreatInfo.Patient;
                        // 更新数据源，默认选中的
                        foreach (var item in treeViewData.PatientList)
                            if (item.BaseInfo.PatientNum == this.SelectedPatient.BaseInfo.PatientNum)
                                item.CanExcute = true;
                    }
                }
                // The count comes from the fetched records, which equals the number of entries
                // added to the group.
                treeViewData.Count = treatInfoListFromDB.Count;
                TreeViewDatas.Add(treeViewData);
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", ex);
            }
        }


        // 私有函数
        #region 设置消息的处理机制
        /// <summary>
        /// 设置消息的处理机制
        /// </summary>
        public void SetMessage()
        {
            // 这里的逻辑应该是，在完成之后发送添加的请求,然后刷新界面
            Messenger.Default.Register<string>(this, AppMessageHelper.PatientMessageTypes.AddPatientCompleted, p =>
            {
                // The payload is ignored, and the reload passes true, so the newest of today's
                // records becomes selected after a patient is added.
                this.InitTreeViewDataSource(true);
            });
        }
        #endregion
        #endregion
    }
}
