/*
 * Shared base for the doctor performance screens. The constructor loads the doctor list and
 * selects its first doctor. Each query then fetches patient-number rows for that doctor and the
 * inherited StartTime–EndTime range, and Action tells the helper which statistic to return.
 */
using OralSystem.Helpers;
using OralSystem.Models;
using System.Collections.ObjectModel;
using System.Windows;

namespace OralSystem.ViewModels
{
    public class BaseEmployeePerformanceVM : BaseSatisticsVM
    {
        /// <summary>
        /// Key passed to EmployeePerformanceHelper.GetPatientNumber; subclasses set it before their
        /// first query.
        /// </summary>
        private string _action;
        public string Action
        {
            get
            {
                return _action;
            }
            set
            {
                _action = value;
                RaisePropertyChanged("Action");
            }
        }

        private ObservableCollection<EP_PatientNumberModel> _infoList;
        public ObservableCollection<EP_PatientNumberModel> InfoList
        {
            get
            {
                return _infoList;
            }
            set
            {
                _infoList = value;
                RaisePropertyChanged("InfoList");
            }
        }


        protected override void QueryCommandCallback(Window obj)
        {
            base.QueryCommandCallback(obj);
            if (SelectDoctor != null)
            {
                // Runs after the base callback; with no doctor selected, InfoList keeps its
                // previous value.
                InfoList = EmployeePerformanceHelper.GetPatientNumber(StartTime, EndTime, SelectDoctor.ID.ToString(), Action);
            }
        }

        public BaseEmployeePerformanceVM()
        {
            DoctorList = EmployeeHelper.GetDoctorList(true, false);
            SelectDoctor = DoctorList[0];
        }
    }
}
