/*
 * Print model for a charge: adds the ChargeModel to the hospital, patient and timestamp that
 * PrintBaseModel's constructor fills in.
 */
namespace OralSystem.Models
{
    /// <summary>
    /// 收费打印Model类
    /// </summary>
    class ChargePrintModel : PrintBaseModel
    {
        private ChargeModel _charge;
        public ChargeModel Charge
        {
            get { return _charge; }
            set
            {
                _charge = value;
                RaisePropertyChanged("Charge");
            }
        }
    }
}
