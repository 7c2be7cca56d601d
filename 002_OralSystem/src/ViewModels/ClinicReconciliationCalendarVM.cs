/*
 * This view model has no state or behavior, and its constructor does nothing.
 */
using GalaSoft.MvvmLight;

namespace OralSystem.ViewModels
{
    public class ClinicReconciliationCalendarVM : ViewModelBase
    {
        public ClinicReconciliationCalendarVM()
        {

        }
    }
}
