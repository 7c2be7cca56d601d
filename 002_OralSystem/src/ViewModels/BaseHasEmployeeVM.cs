/*
 * Holds the employee lists that derived screens use for dropdowns. Nurse, doctor, registrant and
 * cashier lists don't raise PropertyChanged when replaced, so derived view models here fill them
 * from their constructors, before bindings read them. Only RevisitExecutorList notifies on
 * replacement.
 */
using OralSystem.Models;
using System.Collections.ObjectModel;

namespace OralSystem.ViewModels
{
    public class BaseHasEmployeeVM : BaseDataGridCommandVM
    {
        #region Collection
        private ObservableCollection<EmployeeModel> nurseList = new ObservableCollection<EmployeeModel>();

        /// <summary>
        /// Replacing this list after the view has bound won't update the view, because this setter
        /// raises no notification; the same is true of the next three lists.
        /// </summary>
        public ObservableCollection<EmployeeModel> NurseList
        {
            get { return nurseList; }
            set { nurseList = value; }
        }

        private ObservableCollection<EmployeeModel> doctorList = new ObservableCollection<EmployeeModel>();

        public ObservableCollection<EmployeeModel> DoctorList
        {
            get { return doctorList; }
            set { doctorList = value; }
        }

        private ObservableCollection<EmployeeModel> _registrantList = new ObservableCollection<EmployeeModel>();

        public ObservableCollection<EmployeeModel> RegistrantList
        {
            get { return _registrantList; }
            set { _registrantList = value; }
        }
        private ObservableCollection<EmployeeModel> cashierList = new ObservableCollection<EmployeeModel>();

        public ObservableCollection<EmployeeModel> CashierList
        {
            get { return cashierList; }
            set { cashierList = value; }
        }

        #region RevisitExecutorList
        private ObservableCollection<EmployeeModel> _revisitExecutorList = new ObservableCollection<EmployeeModel>();

        /// <summary>
        /// Unlike the lists above, this one raises PropertyChanged, so it can be replaced while the
        /// view is bound.
        /// </summary>
        public ObservableCollection<EmployeeModel> RevisitExecutorList
        {
            get { return _revisitExecutorList; }
            set
            {
                _revisitExecutorList = value;
                this.RaisePropertyChanged("RevisitExecutorList");
            }
        }

        #endregion
        #endregion
    }
}
