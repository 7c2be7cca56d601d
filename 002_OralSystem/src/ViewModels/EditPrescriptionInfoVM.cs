/*
 * Edits a prescription. The constructor builds one detail row per catalogue medicine, each tagged
 * with the current patient's ID, and the user toggles rows selected. AddCommandCallback copies the
 * selected rows into MedicineModellList_add, which becomes the prescription's detail list. Loading
 * an existing prescription through that property's setter instead marks the matching catalogue
 * rows selected. Saving writes the header with its total, replaces the detail rows under the
 * header's ID, sends UpdateCompleted and closes the window; deleting removes the header and then
 * the details after a permission check and confirmation.
 */
using GalaSoft.MvvmLight.Messaging;
using MVVM.Commands;
using MVVM.ViewBaseHelper;
using OralSystem.Helpers;
using OralSystem.Models;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace OralSystem.ViewModels
{
    internal class EditPrescriptionInfoVM : BaseHasEmployeeVM
    {
        //记录药品，为select命令完成时点击所有
        private ObservableCollection<PrescriptionDetailModel> medicineModellList = new ObservableCollection<PrescriptionDetailModel>();
        /// <summary>
        /// The setter raises no change notification; within this class the list is replaced only in
        /// InitDataSource, during construction.
        /// </summary>
        public ObservableCollection<PrescriptionDetailModel> MedicineModellList
        {
            get { return medicineModellList; }
            set
            {
                medicineModellList = value;
            }
        }

        //当前处方药品详细信息表集合
        private ObservableCollection<PrescriptionDetailModel> medicineModellList_add = new ObservableCollection<PrescriptionDetailModel>();
        /// <summary>
        /// The loaded lines are taken over by the catalogue rows of the same medicine (selected,
        /// with the line's count), so that AddCommand and DeleteSelectionCommand, which work on
        /// the catalogue rows, keep and remove them.
        /// </summary>
        public ObservableCollection<PrescriptionDetailModel> MedicineModellList_add
        {
            get { return medicineModellList_add; }
            set
            {
                // The passed collection is not kept: a new one is built and the setter raises no
                // notification. Matching needs MedicineModellList loaded first, which the
                // constructor does.
                medicineModellList_add = new ObservableCollection<PrescriptionDetailModel>();
                foreach (var line in value)
                {
                    // Lines are matched to catalogue rows by MedicineEncode, and the first match
                    // wins.
                    var row = MedicineModellList.FirstOrDefault(m => m.Medicine.MedicineEncode == line.Medicine.MedicineEncode);
                    if (row != null)
                    {
                        row.Medicine.IsSelected = true;
                        row.MedicineCount = line.MedicineCount;
                        row.PrescriptionState = line.PrescriptionState;
                    }
                    // A line with no catalogue row is kept as passed. Example: loaded lines A
                    // (count 2) and X, with catalogue A and B, give [catalogue row A, selected,
                    // count 2; line X].
                    medicineModellList_add.Add(row ?? line);
                }
            }
        }


        //当前处方信息
        private PrescriptionInfoModel currentPrescriptionInfoModel = new PrescriptionInfoModel();
        public PrescriptionInfoModel CurrentPrescriptionInfoModel
        {
            get { return currentPrescriptionInfoModel; }
            set
            {
                currentPrescriptionInfoModel = value;
                this.RaisePropertyChanged("CurrentPrescriptionInfoModel");
            }
        }


        public EditPrescriptionInfoVM()
        {
            // Object initializers set properties after the constructor body, so a
            // MedicineModellList_add given that way finds the catalogue already loaded.
            InitDataSource();
            DoctorList = Helpers.EmployeeHelper.GetDoctorList(false, false);
        }

        /// <summary>
        /// 初始化数据来源
        /// </summary>
        private void InitDataSource()
        {
            // If reading the catalogue fails, the error is logged and the list keeps whatever rows
            // were added before the failure, possibly none.
            try
            {
                MedicineModellList = new ObservableCollection<PrescriptionDetailModel>();
                foreach (var item in MedicineHelper.GetDataListFromDB())
                {
                    MedicineModellList.Add(new PrescriptionDetailModel()
                    {
                        Medicine = item,
                        PatientEncode = PatientHelper.GetCurrentPatientID_double()
                    });
                }
            }
            catch (System.Exception ex)
            {

                LogHelper.CreateLog("添加处方信息出错", ex);
            }

        }

        /// <summary>
        /// 显示处方总金额
        /// </summary>
        private double GetTotalPrice(ObservableCollection<PrescriptionDetailModel> DetailList)
        {
            // Sums each line's TotalPrice; a null or empty list gives 0. Example: lines of 12.5
            // and 30 give 42.5.
            double TotalPrice = 0;
            if (DetailList != null && DetailList.Count > 0)
            {
                foreach (var item in DetailList)
                {
                    TotalPrice += item.TotalPrice;
                }
            }
            return TotalPrice;
        }


        private DelegateCommand<PrescriptionDetailModel> selectedCommand;
        /// <summary>
        /// 选中药品
        /// </summary>
        public ICommand SelectedCommand
        {
            get
            {
                if (selectedCommand == null)
                {
                    // A null parameter does nothing. Toggling only marks the catalogue row; the
                    // prescription's lines change on AddCommand or DeleteSelectionCommand.
                    selectedCommand = new DelegateCommand<PrescriptionDetailModel>(p =>
                    {
                        if (p != null)
                        {
                            // IsSelected is compared with true, so any other value turns it on.
                            if (p.Medicine.IsSelected == true)
                            {
                                p.Medicine.IsSelected = false;
                            }
                            else
                            {
                                p.Medicine.IsSelected = true;
                            }
                        }
                    });
                }
                return selectedCommand;
            }
        }

        private DelegateCommand deleteSelectionCommand;
        /// <summary>
        /// 删除选中的药品
        /// </summary>
        public ICommand DeleteSelectionCommand
        {
            get
            {
                if (deleteSelectionCommand == null)
                {
                    deleteSelectionCommand = new DelegateCommand(() =>
                    {
                        {
                            // Every selected catalogue row is removed from the prescription lines,
                            // and Remove ignores rows that are not there. Selection flags stay as
                            // they are, so the next AddCommand adds these rows back.
                            foreach (var item in MedicineModellList)
                            {
                                if (item.Medicine.IsSelected == true)
                                {
                                    MedicineModellList_add.Remove(item);
                                }
                            }
                        }
                    });
                }
                return deleteSelectionCommand;
            }
        }

        protected override void AddCommandCallback()
        {
            base.AddCommandCallback();
            // The lines are rebuilt from scratch in catalogue order. Loaded lines that have no
            // catalogue row are therefore dropped here.
            MedicineModellList_add.Clear();
            foreach (var item in  MedicineModellList)
            {
                if (item.Medicine.IsSelected == true)
                {
                    MedicineModellList_add.Add(item);
                }
            }
            CurrentPrescriptionInfoModel.DetailList = MedicineModellList_add;
        }
        protected override void DeleteCommandCallback(object obj)
        {
            base.DeleteCommandCallback(obj);
            try
            {
                // A doctor is required because the specified-doctor permission is checked against
                // that doctor's ID.
                if (CurrentPrescriptionInfoModel != null && CurrentPrescriptionInfoModel.Doctor!=null)
                {
                    if (AuthorityHelper.ValidateAllOrSpecified("删除所有处方信息", "删除指定医生的处方信息", CurrentPrescriptionInfoModel.Doctor.ID.ToString()))
                    {
                        // Cancelling the confirmation leaves the database and the window
                        // unchanged.
                        if (!AppPromptHelper.PromptWithReturn_delete())
                        {
                            return;
                        }
                        // The lines go only with their header. Success is reported only if both
                        // deletes succeed.
                        var IfDeleteInfo = PrescriptionHelper.DeleteDataFromDB_Info(CurrentPrescriptionInfoModel);
                        var IfDeleteDetail = IfDeleteInfo && PrescriptionHelper.DeleteDataFromDB_detail(CurrentPrescriptionInfoModel);
                        // If either delete fails, no message is sent and the window stays open.
                        if (IfDeleteInfo&&IfDeleteDetail)
                        {
                                AppPromptHelper.Prompt("删除处方信息成功");
                                Messenger.Default.Send<object>(null, AppMessageHelper.PrescriptionMessageTypes.DeleteCompleted);
                                (obj as Window).Close();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {

                LogHelper.CreateLog("删除处方信息出错", ex);
            }
        }

        protected override void SaveCommandCallback(System.Windows.FrameworkElement obj)
        {
            base.SaveCommandCallback(obj);
            try
            {
                // With no lines, nothing is saved and no prompt appears.
                if (MedicineModellList_add.Count>0)
                {
                    //保存处方信息
                    CurrentPrescriptionInfoModel.TotalPrice = GetTotalPrice(MedicineModellList_add);
                    // The header is saved first so PrescriptionID is available for the detail rows
                    // below; the lines are replaced only when the header was saved.
                    bool saved = PrescriptionHelper.InsertOrUpdata_Info(CurrentPrescriptionInfoModel) > 0;
                    //更新先删除旧有的处方详细信息
                    saved = saved && PrescriptionHelper.DeleteDataFromDB_detail(CurrentPrescriptionInfoModel);
                    //保存处方药品详细信息
                    foreach (var item in MedicineModellList_add)
                    {
                        item.PrescriptionID = CurrentPrescriptionInfoModel.PrescriptionID;
                        // After the first failure, && skips the remaining inserts, but the loop
                        // still stamps the header ID on every remaining line.
                        saved = saved && PrescriptionHelper.InsertDataToDB_Detail(item);
                    }
                    if (!saved)
                    {
                        AppPromptHelper.PromptSaveFailed();
                        return;
                    }
                    AppPromptHelper.Prompt("保存处方信息成功");
                    Messenger.Default.Send<object>(null, AppMessageHelper.PrescriptionMessageTypes.UpdateCompleted);
                    // A null window parameter is allowed; the save and the message still happen.
                    if (obj != null)
                    {
                        (obj as Window).Close();
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.CreateLog("保存处方信息出错", ex);
            }
        }
    }
}
