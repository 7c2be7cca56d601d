/*
 * Builds the treatment-record page. Disposal records are fetched for a date range, a patient name
 * and a doctor. They are then grouped into one DisposalInfoVM per day and patient code and
 * published through DisposalInfoVMList. The doctors offered depend on the user's rights. The
 * constructor loads the doctors, registers messages and then runs the first query, so that query
 * uses the initial SelectDoctor.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using MVVM.ViewBaseHelper;
using MVVM.Commands;
using System.Windows;
using OralSystem.Helpers;
using OralSystem.Models;
using System.Windows.Controls;

namespace OralSystem.ViewModels
{
    class DiagnosePageVM : BaseSatisticsVM
    {
        #region varable
        private ObservableCollection<DisposalInfoVM> disposalInfoVMList = new ObservableCollection<DisposalInfoVM>();

        public ObservableCollection<DisposalInfoVM> DisposalInfoVMList
        {
            get
            {
                return disposalInfoVMList;
            }
            set
            {
                disposalInfoVMList = value;
                RaisePropertyChanged("DisposalInfoVMList");
            }
        }
        /// <summary>
        /// This is a plain auto-property with no change notice; it is read only when a query runs.
        /// </summary>
        public string query_patient
        {
            get;
            set;
        }
        #endregion
        public DiagnosePageVM()
        {
            // This must run before the first query, because QueryCommandCallback does nothing
            // while SelectDoctor is null.
            InitDataSource();
            SetMessage();
            QueryCommandCallback(null);
        }

        private ObservableCollection<DisposalInfoVM> InitDisposalInfoVMList(DateTime? startTime, DateTime? endTime, String patientName, string doctortID)
        {
            try
            {
                ObservableCollection<DisposalInfoVM> groupVMList = new ObservableCollection<DisposalInfoVM>();

                ObservableCollection<DisposalRecordModel> lstAll = DisposalRecordHelper.GetDataListFromDB_All(startTime, endTime, patientName, doctortID);
                // Records are sorted descending by the date string compared as text. They are then
                // grouped by its first ten characters, two spaces and PatientEncode. GroupBy keeps
                // the order in which keys first appear, so the groups follow the descending order.
                // A date string shorter than ten characters makes Substring throw, which ends in
                // the catch below.
                var dateGroup = lstAll.OrderByDescending(d => { return d.DisposalDateTimeStr; }).GroupBy(p => p.DisposalDateTimeStr.Substring(0, 10) + "  " + p.PatientEncode);

                foreach (var recordGroup in dateGroup)
                {
                    DisposalInfoVM groupVM = new DisposalInfoVM();
                    groupVM.IsEnable = false;
                    // The header fields come from the group's first record, the one that sorted
                    // highest. The other records in the group appear only in its DisposalInfoList.
                    groupVM.DateTimeStr = recordGroup.First().DisposalDateTimeStr.Substring(0, 10);
                    groupVM.SelectDoctor = recordGroup.First().Doctor;
                    groupVM.TreatTime = recordGroup.First().TreatTime;
                    groupVM.PatientName = recordGroup.First().PatientName;
                    // The group's records are copied into a new collection owned by this group
                    // view model.
                    ObservableCollection<DisposalRecordModel> cbList = new ObservableCollection<DisposalRecordModel>();
                    foreach (DisposalRecordModel item in recordGroup)
                    {
                        cbList.Add(item);
                    }
                    groupVM.DisposalInfoList = cbList;
                    groupVMList.Add(groupVM);
                }

                return groupVMList;
            }
            catch (Exception ex)
            {
                // Any failure is logged and null is returned, and QueryCommandCallback assigns
                // that null to DisposalInfoVMList.
                LogHelper.CreateLog("从数据库获取患者的处置信息出错", ex);
                return null;
            }
        }

        private void InitDataSource()
        {
            InitDoctorList();
        }
        private void InitDoctorList()
        {
            // The rights are checked in order and the view-all right wins. If neither right is
            // held, DoctorList and SelectDoctor are left untouched.
            if (AuthorityHelper.ValidateAuthorityNoPrompt("查看所有的处置记录"))
            {
                DoctorList = EmployeeHelper.GetDoctorList(true, false);
                // The initial selection comes from GetInitQueryEmployee, not from an entry of
                // DoctorList.
                SelectDoctor = EmployeeHelper.GetInitQueryEmployee();
            }
            else if (AuthorityHelper.ValidateAuthorityNoPrompt("查看指定医生的处置记录"))
            {
                DoctorList = EmployeeHelper.GetDoctorList(true, true);
                // With an empty or null list, SelectDoctor stays as it was, and queries do nothing
                // while it is null.
                if (DoctorList != null && DoctorList.Count > 0)
                {
                    SelectDoctor = DoctorList[0];
                }
            }

        }
        protected override void QueryCommandCallback(Window obj)
        {
            // When no doctor is selected, the list is left unchanged.
            if (SelectDoctor != null)
            {
                DisposalInfoVMList = InitDisposalInfoVMList(StartTime, EndTime, query_patient, SelectDoctor.ID.ToString());
            }
        }
    }
}
