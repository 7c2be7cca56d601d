/*
 * Backs the patient tree, where one root node labelled 所有患者 holds the patients from the database,
 * newest AddTime first. The selected patient is pushed into PatientHelper.CurrentPatient and
 * broadcast through the Messenger. InitTreeViewDataSource rebuilds the whole tree at start-up,
 * after a delete and whenever an AddPatientCompleted message arrives, and the query command
 * rebuilds it with only the matching patients. The edit and delete commands check the user's
 * rights against the patient's main doctor first. The CanExcute flag marks the selected item, and
 * the selection command moves it from the old item to the new one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using OralSystem.Helpers;
using OralSystem.Models;
using System.Data;
using OralSystem;
using System.Data.SQLite;
using System.Data.Common;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 所有人员VM
    /// </summary>
    public class AllPeopleVM2 : GalaSoft.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// Each rebuild assigns a new collection that holds one root node, or none if loading
        /// throws.
        /// </summary>
        private ObservableCollection<TreeViewData> treeViewDatas;
        /// <summary>
        /// treeView绑定集合
        /// </summary>
        public ObservableCollection<TreeViewData> TreeViewDatas
        {
            get { return treeViewDatas; }
            set { treeViewDatas = value; RaisePropertyChanged("TreeViewDatas"); }
        }

        /// <summary>
        ///  选择的患者
        /// </summary>
        PatientModel selectedPatient;
        /// <summary>
        /// The setter does nothing when the same object is assigned. Otherwise it sets the app-wide
        /// current patient and sends ChangePatient before raising the property change, and a null
        /// value is passed on the same way.
        /// </summary>
        public PatientModel SelectedPatient
        {
            get { return selectedPatient; }
            set
            {
                if (selectedPatient != value)
                {
                    selectedPatient = value;
                    PatientHelper.CurrentPatient = selectedPatient;
                    Messenger.Default.Send<Object>(selectedPatient, AppMessageHelper.PatientMessageTypes.ChangePatient);
                    RaisePropertyChanged("SelectedPatient");
                }
            }
        }

        /// <summary>
        /// This is the item that held the selection before the last tree click, and its CanExcute
        /// flag is cleared there.
        /// </summary>
        PatientModel lastPatient;
        public AllPeopleVM2()
        {
            SetMessage();

            InitTreeViewDataSource(false);
     
        }

        /// <summary>
        /// isAddOrDelete true means after an add, an edit or a delete: the edited patient (number
        /// savedNum) or else the newest patient is selected. False means start-up: the patient of
        /// the current treatment is kept when there is one.
        /// </summary>
        void InitTreeViewDataSource(bool isAddOrDelete, string savedNum = null)
        {
            try
            {
                // A fresh collection is assigned before loading, so if the database read throws,
                // the tree stays empty and the error is only logged.
                TreeViewDatas = new ObservableCollection<TreeViewData>();
                TreeViewData treeViewData = new TreeViewData();

                treeViewData.Header = "所有患者";
                List<PatientModel> patientList = PatientHelper.GetPatientListFromDB();
                // Sorting by AddTime descending puts the newest patient at index 0, which is the
                // fallback selection below.
                foreach (PatientModel item in patientList.ToList().OrderByDescending(p => p.BaseInfo.AddTime))
                    treeViewData.PatientList.Add(item);
                if (isAddOrDelete)
                {
                    if (treeViewData.PatientList.Count > 0)
                    {
                        // For example, savedNum "12" selects the patient whose PatientNum prints
                        // as 12. A null savedNum, as after a delete, or a number not in the list
                        // falls back to the newest patient.
                        SelectedPatient = treeViewData.PatientList.FirstOrDefault(x => x.BaseInfo.PatientNum.ToString() == savedNum) ?? treeViewData.PatientList[0];
                        SelectedPatient.CanExcute = true;
                    }
                    else
                    {
                        // The last patient was deleted: nothing stays selected.
                        SelectedPatient = null;
                    }
                }
                else
                {
                    // With no treatment in progress, the newest patient is selected, and an empty
                    // list leaves the selection as it was.
                    if (PatientHelper.CurrentTreatInfo == null)
                    {
                        if (treeViewData.PatientList.Count > 0)
                        {
                            SelectedPatient = treeViewData.PatientList[0];
                            SelectedPatient.CanExcute = true;
                        }
                    }
                    else
                    {
                        // On restore, the tree item of the treatment's patient (matched by PatientNum)
                        // is selected and marked as able to run actions.
                        SelectedPatient = PatientHelper.CurrentTreatInfo.Patient;
                        // SelectedPatient is set twice here, first to the treatment's object and
                        // then to the matching tree item, so ChangePatient can be sent twice. If
                        // BaseInfo is null or no number matches, the treatment's object stays
                        // selected.
                        foreach (PatientModel item in treeViewData.PatientList)
                        {
                            if (SelectedPatient.BaseInfo != null && item.BaseInfo.PatientNum == SelectedPatient.BaseInfo.PatientNum)
                            {
                                SelectedPatient = item;
                                item.CanExcute = true;
                            }
                        }
                    }
                }

                // Count is the number of patients read from the database.
                treeViewData.Count = patientList.Count;
                TreeViewDatas.Add(treeViewData);
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", ex);
            }
        }

        #region 编辑病人
        RelayCommand editPatientCommand;
        /// <summary>
        /// 编辑病人命令
        /// </summary>
        public ICommand EditPatientCommand
        {
            get
            {
                if (editPatientCommand == null)
                    editPatientCommand = new RelayCommand(
                        () =>
                        {
                            // The check reads the SelectedPatient property and then the
                            // selectedPatient field, and both refer to the same object.
                            if (SelectedPatient == null || selectedPatient.BaseInfo == null)
                            {
                                AppPromptHelper.Prompt("请选择要编辑的用户！");
                                return;
                            }
                            // Both right names and the patient's MainDoctorID as text go to
                            // AuthorityHelper.ValidateAllOrSpecified, and the edit goes on only
                            // when it returns true.
                            if (AuthorityHelper.ValidateAllOrSpecified("修改所有患者信息", "修改指定医生的患者信息", selectedPatient.BaseInfo.MainDoctorID.ToString()))
                            {
                                
                                // The dialog receives the object returned by ReflectHelper.Copy,
                                // not the tree's item. When that result is not a PatientModel, no
                                // dialog opens.
                                PatientModel patient = ReflectHelper.Copy(SelectedPatient) as PatientModel;
                                if (patient != null)
                                {
                                    // SelectedDoctor is built from the patient's MainDoctor name
                                    // and MainDoctorID, so the dialog starts with the current main
                                    // doctor.
                                    MVVM.ViewBaseHelper.UIVisualService.ShowDialog("EditPatient",
                                        new EditPatientVM()
                                        {
                                            Patient = patient,
                                            SelectedDoctor = new EmployeeModel() { Name = patient.BaseInfo.MainDoctor, ID = patient.BaseInfo.MainDoctorID }
                                        }
                                        );
                                }
                            }
                        }
                        );
                return editPatientCommand;
            }
        }
        #endregion

        #region 删除病人
        RelayCommand deletePatientCommand;
        /// <summary>
        /// 删除病人命令
        /// </summary>
        public ICommand DeletePatientCommand
        {
            get
            {
                if (deletePatientCommand == null)
                    deletePatientCommand = new RelayCommand(
                        () =>
                        {
                            if (SelectedPatient == null || selectedPatient.BaseInfo == null)
                            {
                                AppPromptHelper.Prompt("请选择要删除的用户！");
                                return;
                            }
                            if (AuthorityHelper.ValidateAllOrSpecified("删除所有患者信息", "删除指定医生的患者信息", selectedPatient.BaseInfo.MainDoctorID.ToString()))
                            {
                                if (SelectedPatient != null && SelectedPatient.BaseInfo != null)
                                {
                                    string num = SelectedPatient.BaseInfo.PatientNum.ToString();
                                    string name = SelectedPatient.BaseInfo.Name;

                                    // PatientHelper.Delete gets the patient number as text and the
                                    // name. On success the tree is rebuilt with no savedNum, so
                                    // the newest remaining patient is selected, or none when no
                                    // patient is left.
                                    if (PatientHelper.Delete(num, name))
                                        InitTreeViewDataSource(true);
                                }
                            }
                        }
                        );
                return deletePatientCommand;
            }
        }
        #endregion

        #region treeView_SelectedItemChanged_all

        RelayCommand<object> treeView_SelectedItemChanged_all;
        public ICommand TreeView_SelectedItemChanged_all
        {
            get
            {
                if (treeView_SelectedItemChanged_all == null)
                    treeView_SelectedItemChanged_all = new RelayCommand<object>(
                        p =>
                        {
                            // Only patient items act, so a click on the root node passes a
                            // TreeViewData and is ignored. Clicking the patient that is already
                            // selected changes nothing.
                            if (p is PatientModel)
                            {
                                PatientModel temp = p as PatientModel;
                                if (temp != SelectedPatient)
                                {
                                    // The CanExcute flag moves from the previously selected item
                                    // to the newly clicked one.
                                    lastPatient = SelectedPatient;
                                    lastPatient.CanExcute = false;

                                    SelectedPatient = temp;
                                    SelectedPatient.CanExcute = true;
                                }
                            }
                        }
                        );
                return treeView_SelectedItemChanged_all;
            }
        }
        #endregion

        #region 搜索患者信息

        RelayCommand<string> queryCommand;
        /// <summary>
        /// 查询命令
        /// </summary>
        public ICommand QueryCommand
        {
            get
            {
                if (queryCommand == null)
                    queryCommand = new RelayCommand<string>(
                        tag =>
                        {
                            try
                            {
                                // The query rebuilds the tree the same way as the full load but
                                // keeps only matching patients. It reads the whole patient list
                                // from the database each time.
                                TreeViewDatas = new ObservableCollection<TreeViewData>();
                                TreeViewData treeViewData = new TreeViewData();
                                treeViewData.Header = "所有患者";
                                List<PatientModel> list = PatientHelper.GetPatientListFromDB();
                                // A patient matches when the name, phone or case number contains
                                // the text, or when the name abbreviation equals it ignoring case.
                                // For example, the tag "zs" matches the abbreviation "ZS".
                                foreach (PatientModel item in
                                    list.Where(p => p.BaseInfo.Name.Contains(tag) || p.BaseInfo.NameLogogram.ToUpper() == tag.ToUpper() || p.BaseInfo.Phone.Contains(tag) || p.CaseModel.CaseNumber.Contains(tag))
                                    .ToList().OrderByDescending(p => p.BaseInfo.AddTime))
                                    treeViewData.PatientList.Add(item);
                                // With no match, the tree shows an empty root node and the
                                // previous selection is left as it was.
                                if (treeViewData.PatientList.Count > 0)
                                {
                                    SelectedPatient = treeViewData.PatientList[0];
                                    SelectedPatient.CanExcute = true;
                                }
                                // Unlike the full load, Count here is the number of matches.
                                treeViewData.Count = treeViewData.PatientList.Count;
                                TreeViewDatas.Add(treeViewData);
                            }
                            catch (Exception ex)
                            {
                                LogHelper.CreateLog("搜索患者失败", ex);
                            }

                        }
                        );
                return queryCommand;
            }
        }

        #endregion

        #region 消息

        /// <summary>
        /// 设置消息
        /// </summary>
        public void SetMessage()
        {
            // Any added or saved patient rebuilds the whole tree and selects the saved patient (p,
            // its number) or, after an add (p null), the newest patient.
            Messenger.Default.Register<String>(this, AppMessageHelper.PatientMessageTypes.AddPatientCompleted, (p) =>
            {  //有人被添加时触发
                InitTreeViewDataSource(true, p);
            });
        }

        #endregion
    }
}
