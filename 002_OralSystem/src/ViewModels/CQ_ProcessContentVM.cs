/*
 * Empty view model with only a constructor; it holds no state or commands.
 */
using GalaSoft.MvvmLight;

namespace OralSystem.ViewModels
{
    public class CQ_ProcessContentVM : ViewModelBase
    {
        public CQ_ProcessContentVM()
        {
            
        }
    }
}
