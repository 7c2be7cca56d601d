/*
 * Prepares the reservation dialog for adding a new record, with placeholder event and status
 * values and a default dentist.
 */
using OralSystem.Helpers;
using OralSystem.Models;

namespace OralSystem.ViewModels
{
    class AddReservationVM : BaseReservationInfoVM
    {
        public AddReservationVM()
        {
            IsEdit = false;
            // This assignment runs after the base constructor has loaded DoctorList, so the setter
            // can replace the default dentist with the matching entry from that list.
            CurrentInfoModel = new Reservation_Model()
            {
                reservation_dentist = EmployeeHelper.GetInitSelectedEmployee(),
                reservation_event = "请选择",
                reservation_status = "未到达"
            };
            InitDoctorList();
        }
        private void InitDoctorList()
        {
        }
    }
}
