/*
 * Holds the disposal records of one visit day and lets the user edit, extend and save them. The
 * list setter, and AddCommand for each row it adds, hooks every record's PropertyChanged to
 * SetItemTotalPrice, so ItemTotalPrice follows the sum of DisposalTotalPrice as rows change.
 * SetEnabledCommand toggles IsEnable after a permission check against the selected doctor.
 * AddCommand copies doctor, treat time and date from the first row into a new row linked to a
 * freshly stored teeth-position entry. SaveCommand stamps the selected doctor and treat time on
 * every row, stores each one and broadcasts a Save message per row.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MVVM;
using MVVM.Commands;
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
    public class DisposalInfoVM : ObservableObject
    {
        /// <summary>
        /// Replaced whole by the setter; rows added through AddCommand go into this same instance
        /// instead.
        /// </summary>
        private ObservableCollection<DisposalRecordModel> disposalInfoList = new ObservableCollection<DisposalRecordModel>();

        public ObservableCollection<DisposalRecordModel> DisposalInfoList
        {
            get { return disposalInfoList; }
            // The total is recalculated and per-item handlers attached whenever the whole list is
            // replaced; AddCommand attaches the handler of each row it adds.
            set { disposalInfoList = value; SetItemTotalPrice(); InitPropertyEvent(); RaisePropertyChanged("DisposalInfoList"); }
        }

        /// <summary>
        /// Starts true, and only SetEnabledCommand flips it, after its permission check passes.
        /// </summary>
        private bool isEnable = true;

        public bool IsEnable
        {
            get { return isEnable; }
            set { isEnable = value; RaisePropertyChanged("IsEnable"); }
        }

        /// <summary>
        /// DispsalInfoRootVM sets this to true for a group it creates rather than loads; nothing in
        /// this class reads it.
        /// </summary>
        private bool isAdd = false;

        public bool IsAdd
        {
            get { return isAdd; }
            set { isAdd = value; RaisePropertyChanged("IsAdd"); }
        }

        /// <summary>
        /// Today's date in the yyyy-MM-dd form that DispsalInfoRootVM uses as its group key.
        /// </summary>
        private string dateTimeStr = DateTime.Now.ToString("yyyy-MM-dd");

        public string DateTimeStr
        {
            get { return dateTimeStr; }
            set { dateTimeStr = value; RaisePropertyChanged("DateTimeStr"); }
        }

        private string _patientName = "";

        public string PatientName
        {
            get { return _patientName; }
            set { _patientName = value; RaisePropertyChanged("PatientName"); }
        }

        /// <summary>
        /// Default visit label; the constructor replaces it with the current treatment's
        /// TreatNumberStr when a treatment is selected.
        /// </summary>
        private string treatTime = "初诊";

        public string TreatTime
        {
            get { return treatTime; }
            set { treatTime = value; RaisePropertyChanged("TreatTime"); }
        }

        /// <summary>
        /// Sum of DisposalTotalPrice over DisposalInfoList, kept current by SetItemTotalPrice; for
        /// example, rows of 120 and 80 give 200.
        /// </summary>
        private double itemTotalPrice;

        public double ItemTotalPrice
        {
            get { return itemTotalPrice; }
            set { itemTotalPrice = value; RaisePropertyChanged("ItemTotalPrice"); }
        }

        private ObservableCollection<EmployeeModel> doctorList;

        public ObservableCollection<EmployeeModel> DoctorList
        {
            get { return doctorList; }
            set { doctorList = value; RaisePropertyChanged("DoctorList"); }
        }

        private EmployeeModel _selectDoctor;

        public EmployeeModel SelectDoctor
        {
            get { return _selectDoctor; }
            set { _selectDoctor = value; RaisePropertyChanged("SelectDoctor"); }
        }

        private DelegateCommand setEnabledCommand = null;

        public ICommand SetEnabledCommand
        {
            get
            {
                if (setEnabledCommand == null)
                    setEnabledCommand = new DelegateCommand
                        (() =>
                            {
                                // Without a selected doctor the command does nothing, since the
                                // permission check needs that doctor's ID.
                                if (SelectDoctor != null)
                                {
                                    // Checks the user's authority using the two permission names
                                    // and the selected doctor's ID; only a true result toggles
                                    // editing.
                                    bool validateResult = AuthorityHelper.ValidateAllOrSpecified("修改所有的处置记录",
                                        "修改指定医生的处置记录",
                                        SelectDoctor.ID.ToString());
                                    if (validateResult)
                                    {
                                        IsEnable = !IsEnable;
                                    }
                                }
                            });
                return setEnabledCommand;
            }
        }

        private DelegateCommand saveCommand;

        public ICommand SaveCommand
        {
            get
            {
                if (saveCommand == null)
                    saveCommand = new DelegateCommand
                        (() =>
                        {
                            // Collects one InsertOrUpdate result per stored row.
                            var resultList = new List<bool>();
                            // A record without a name stops the save before any record is stored.
                            if (DisposalInfoList.Any(i => string.IsNullOrEmpty(i.DisposalName)))
                            {
                                AppPromptHelper.Prompt("请选择处置项目");
                                return;
                            }
                            // Every row takes this VM's SelectDoctor and TreatTime before it is
                            // stored, overwriting what it carried.
                            foreach (var item in DisposalInfoList)
                            {
                                item.Doctor = SelectDoctor;
                                item.TreatTime = TreatTime;
                                if (!string.IsNullOrEmpty(item.DisposalName))
                                {
                                    var result = DisposalRecordHelper.InsertOrUpdate(item);
                                    resultList.Add(result);
                                }
                                else
                                {
                                    AppPromptHelper.Prompt("请选择处置项目");
                                    return;
                                }
                                // Sent once per stored row; DispsalInfoRootVM rebuilds its whole
                                // group list on each such message, so saving three rows reloads
                                // three times.
                                Messenger.Default.Send<DisposalRecordModel>(item, AppMessageHelper.DisposalRecordMessageTypes.Save);
                            }
                            // The success box shows only when no row returned false, which
                            // includes the case of an empty list.
                            if (resultList.Contains(false))
                            {
                            }
                            else
                            {
                                MessageBox.Show("保存成功");
                            }
                        });
                return saveCommand;
            }
        }

        private DelegateCommand addCommand = null;

        public ICommand AddCommand
        {
            get
            {
                if (addCommand == null)
                    addCommand = new DelegateCommand(() =>
                    {
                        // With no rows there is nothing to copy doctor and date from, so the
                        // command does nothing.
                        if (DisposalInfoList.Count > 0)
                        {
                            // Authority is checked against the doctor of the first row, not
                            // SelectDoctor.
                            var validateResult = AuthorityHelper.ValidateAllOrSpecified("新增所有医生的处置记录",
                                "新增指定医生的处置记录",
                                DisposalInfoList[0].Doctor.ID.ToString());
                            if (validateResult)
                            {
                                // The new row takes the day's doctor, treat time and date string
                                // from the first row, so after a reload it falls into the same day
                                // group.
                                var item = new DisposalRecordModel()
                                {
                                    Doctor = DisposalInfoList[0].Doctor,
                                    TreatTime = DisposalInfoList[0].TreatTime,
                                    DisposalDateTimeStr = DisposalInfoList[0].DisposalDateTimeStr,
                                };
                                // A blank TeethPositionModel is stored first, and its returned
                                // encode links the row to it.
                                item.TeethPositionEncode = TeethPositionHelper.InsertDataToDB_Info(new TeethPositionModel());
                                // Hooked here because Add does not run the collection setter,
                                // which is where the other rows get their handlers.
                                item.PropertyChanged += item_PropertyChanged;
                                DisposalInfoList.Add(item);
                            }
                        }
                    });
                return addCommand;
            }
        }

        #region 消息

        public void SetMessage()
        {
        }

        #endregion 消息

        /// <summary>
        /// Resets to zero and then adds each row in turn, raising a change for ItemTotalPrice at
        /// every step.
        /// </summary>
        private void SetItemTotalPrice()
        {
            ItemTotalPrice = 0;
            foreach (var item in DisposalInfoList)
            {
                ItemTotalPrice += item.DisposalTotalPrice;
            }
        }

        public DisposalInfoVM()
        {
            InitDoctorList();
            // When no treatment is current, TreatTime keeps its default label.
            if (!PatientHelper.IsCurrentTreatInfoNull())
            {
                TreatTime = PatientHelper.CurrentTreatInfo.TreatNumberStr;
            }
        }

        private void InitDoctorList()
        {
            DoctorList = EmployeeHelper.GetDoctorList(false, false);
        }

        /// <summary>
        /// Called only from the DisposalInfoList setter, for the rows of the newly assigned list.
        /// </summary>
        private void InitPropertyEvent()
        {
            foreach (var item in DisposalInfoList)
            {
                item.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(item_PropertyChanged);
            }
        }

        /// <summary>
        /// Any property change on a row, not only a price change, triggers a full recount.
        /// </summary>
        private void item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            SetItemTotalPrice();
        }
    }
}
