/*
 * Builds a new prescription for the current patient. Every medicine from the database is wrapped
 * as a prescription line, and the user toggles lines by double-click. The add command copies the
 * selected lines into the prescription's detail list, and save writes the prescription header and
 * then each line. A successful save sends the prescription insert-completed message, which
 * PrescriptionRootVM answers by reloading its list, and then closes the dialog. If any line fails
 * to save, the header and its lines are deleted again.
 */
using GalaSoft.MvvmLight.Messaging;
using MVVM;
using MVVM.Commands;
using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.Views;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace OralSystem.ViewModels
{
    class AddPrescriptionInfoVM : BaseHasEmployeeVM
    {
        /// <summary>
        /// Backing field for SelectedCommand, created on first read of the property.
        /// </summary>
        private DelegateCommand<PrescriptionDetailModel> selectedCommand;

        /// <summary>
        /// All medicines from the database, each wrapped as a line for the current patient. The
        /// setter raises no change notification, so the collection is replaced only in
        /// InitDataSource during construction.
        /// </summary>
        public ObservableCollection<PrescriptionDetailModel> MedicineModellList
        {
            get { return medicineModellList; }
            set { medicineModellList = value; }
        }
        private ObservableCollection<PrescriptionDetailModel> medicineModellList = new ObservableCollection<PrescriptionDetailModel>();

        /// <summary>
        /// The lines chosen for the prescription. AddCommandCallback assigns this same collection
        /// to the prescription's DetailList, so later removals by the delete command show there
        /// too.
        /// </summary>
        public ObservableCollection<PrescriptionDetailModel> MedicineModellList_add
        {
            get { return medicineModellList_add; }
            set { medicineModellList_add = value; }
        }
        private ObservableCollection<PrescriptionDetailModel> medicineModellList_add = new ObservableCollection<PrescriptionDetailModel>();

        public PrescriptionInfoModel CurrentPrescriptionInfoModel
        {
            get { return currentPrescriptionInfoModel; }
            set
            {
                currentPrescriptionInfoModel = value;
                RaisePropertyChanged("CurrentPrescriptionInfoModel");
            }
        }
        private PrescriptionInfoModel currentPrescriptionInfoModel = new PrescriptionInfoModel();


        /// <summary>
        /// The lists and the doctor list are filled before the prescription model is built. The
        /// field is set directly, skipping change notification, because no view is bound yet.
        /// </summary>
        public AddPrescriptionInfoVM()
        {
            InitDataSource();
            InitDoctorList();
            if (!PatientHelper.IsCurrentTreatInfoNull())
            {
                // With a current treatment record, the doctor and the date-time both come from it.
                currentPrescriptionInfoModel = new PrescriptionInfoModel()
                {
                    Doctor = PatientHelper.CurrentTreatInfo.Doctor,
                    PrescriptionDatetimeStr = PatientHelper.GetTreatDateAndNowTime()
                };
            }
            else
            {
                // Without a treatment record, only the doctor is set; save fills in the date-time
                // anyway.
                currentPrescriptionInfoModel = new PrescriptionInfoModel()
                {
                    Doctor = EmployeeHelper.GetInitSelectedEmployee()
                };
            }
        }

        /// <summary>
        /// The "all doctors" permission is checked first and wins when both are held; the two lists
        /// differ only in GetDoctorList's second flag. With neither permission, DoctorList is not
        /// assigned here.
        /// </summary>
        private void InitDoctorList()
        {
            if (AuthorityHelper.ValidateAuthorityNoPrompt("新增所有医生的处方信息"))
            {
                this.DoctorList = EmployeeHelper.GetDoctorList(false, false);
            }
            else if (AuthorityHelper.ValidateAuthorityNoPrompt("新增指定医生的处方信息"))
            {
                this.DoctorList = EmployeeHelper.GetDoctorList(false, true);
            }
        }

        /// <summary>
        /// 初始化药品数据
        /// </summary>
        private void InitDataSource()
        {
            // The two collections are created before the loop, so a database error part-way
            // through is logged and leaves a partly filled list.
            try
            {
                MedicineModellList = new ObservableCollection<PrescriptionDetailModel>();
                MedicineModellList_add = new ObservableCollection<PrescriptionDetailModel>();
                foreach (MedicineModel model in MedicineHelper.GetDataListFromDB())
                {
                    // Every line gets the same patient ID, which is read once per medicine.
                    MedicineModellList.Add(new PrescriptionDetailModel()
                    {
                        Medicine = model,
                        PatientEncode = PatientHelper.GetCurrentPatientID_double()
                    });
                }

            }
            catch (Exception error)
            {
                LogHelper.CreateLog("添加处方信息出错", error);
            }


        }

        /// <summary>
        /// Sums each line's TotalPrice; a null or empty list gives 0. For example, lines priced
        /// 12.5 and 7.5 give 20.
        /// </summary>
        private double GetTotalPrice(ObservableCollection<PrescriptionDetailModel> DetailList)
        {
            double result = 0;
            if (DetailList != null && DetailList.Count > 0)
            {
                foreach (PrescriptionDetailModel model in DetailList)
                {
                    result += model.TotalPrice;
                }
            }
            return result;
        }




        #region Command
        /// <summary>
        /// 双击选择操作
        /// </summary>
        public ICommand SelectedCommand
        {
            get
            {
                if (selectedCommand == null)
                    selectedCommand = new DelegateCommand<PrescriptionDetailModel>(
                        p =>
                        {
                            if (p != null)
                            {
                                // GetValueOrDefault turns null into false, so only a true flag
                                // counts as selected. A null flag becomes true, true becomes
                                // false, and false becomes true. A null parameter is ignored.
                                if (p.Medicine.IsSelected.GetValueOrDefault() && p.Medicine.IsSelected != null)
                                {
                                    p.Medicine.IsSelected = false;
                                }
                                else
                                {
                                    p.Medicine.IsSelected = true;
                                }
                            }
                        });
                return selectedCommand;
            }
        }

        protected override void AddCommandCallback()
        {
            base.AddCommandCallback();
            // The added list is rebuilt from scratch on every add, so pressing add twice does not
            // duplicate lines.
            MedicineModellList_add.Clear();
            foreach (var item in MedicineModellList)
            {
                if (item.Medicine.IsSelected.GetValueOrDefault() && item.Medicine.IsSelected != null)
                {
                    MedicineModellList_add.Add(item);
                }
            }
            CurrentPrescriptionInfoModel.DetailList = MedicineModellList_add;

        }



        /// <summary>
        /// Removes from the added list every line whose medicine is still selected in the full
        /// list; Remove does nothing for a line that is not there. A line that was added and then
        /// unselected stays in the added list.
        /// </summary>
        protected override void DeleteCommandCallback(object obj)
        {
            base.DeleteCommandCallback(obj);
            foreach (var item in MedicineModellList)
            {
                if (item.Medicine.IsSelected.GetValueOrDefault() && item.Medicine.IsSelected != null)
                {
                    MedicineModellList_add.Remove(item);
                }
            }
        }


        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="obj"></param>
        protected override void SaveCommandCallback(FrameworkElement obj)
        {
            base.SaveCommandCallback(obj);
            try
            {
                // With no chosen lines, nothing is saved and no prompt is shown.
                if (MedicineModellList_add.Count > 0 && CurrentPrescriptionInfoModel != null)
                {
                    CurrentPrescriptionInfoModel.TotalPrice = GetTotalPrice(MedicineModellList_add);
                    CurrentPrescriptionInfoModel.PrescriptionDatetimeStr = PatientHelper.GetTreatDateAndNowTime();
                    // An ID of 0 or below from the header insert counts as failure, and no lines
                    // are written.
                    double PrescriptionID = PrescriptionHelper.InsertOrUpdata_Info(CurrentPrescriptionInfoModel);
                    if (PrescriptionID > 0)
                    {
                        bool saved = true;
                        foreach (var item in MedicineModellList_add)
                        {
                            item.PrescriptionID = PrescriptionID;
                            // &= always evaluates the right side, so every line's insert is
                            // attempted even after one fails, and saved ends false if any fails.
                            saved &= PrescriptionHelper.InsertDataToDB_Detail(item);
                        }
                        if (!saved)
                        {
                            // The prescription is taken back, so saving again does not file it twice.
                            PrescriptionInfoModel partial = new PrescriptionInfoModel() { PrescriptionID = PrescriptionID };
                            // A model carrying only the new ID is enough to identify the rows to
                            // delete, lines first, then the header.
                            PrescriptionHelper.DeleteDataFromDB_detail(partial);
                            PrescriptionHelper.DeleteDataFromDB_Info(partial);
                            AppPromptHelper.PromptSaveFailed();
                            return;
                        }
                        AppPromptHelper.Prompt("保存处方信息成功");
                        Messenger.Default.Send<object>(null, AppMessageHelper.PrescriptionMessageTypes.InsertCompleted);
                        // The window is closed only when the command was given one.
                        if (obj != null)
                        {
                            (obj as Window).Close();
                        }
                    }
                    else
                    {
                        AppPromptHelper.PromptSaveFailed();
                    }
                }
            }
            catch (Exception error)
            {
                // Errors are only logged; no prompt is shown and the window stays open.
                LogHelper.CreateLog("保存处方信息出错", error);
            }


        }
        #endregion
    }

}
