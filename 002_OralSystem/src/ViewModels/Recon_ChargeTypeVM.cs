/*
 * This view model has no state or behavior, and its constructor does nothing.
 */
using GalaSoft.MvvmLight;
using OralSystem.Helpers;

namespace OralSystem.ViewModels
{
    public class Recon_ChargeTypeVM : ViewModelBase
    {
        public Recon_ChargeTypeVM()
        {

        }
    }
}
