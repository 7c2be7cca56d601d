/*
 * Opens the reservation dialog in edit mode. The caller assigns CurrentInfoModel after
 * construction, as ReservationRootVM does.
 */
using OralSystem.Helpers;
using OralSystem.Models;

namespace OralSystem.ViewModels
{
    class EditReservationVM : BaseReservationInfoVM
    {
        public EditReservationVM()
        {
            IsEdit = true;
            InitDoctorList();
        }
        private void InitDoctorList()
        { 
        }
       
    }
}
