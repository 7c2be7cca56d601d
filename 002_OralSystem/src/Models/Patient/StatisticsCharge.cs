/*
 * Holds a patient's final recharge balance for the statistics view; its setter raises
 * FinallyRechargeBalance on every assignment, even of the same value.
 */
namespace OralSystem.Models.Patient
{
    /// <summary>
    /// 病人统计：费用统计
    /// </summary>
    class StatisticsCharge:GalaSoft.MvvmLight.ObservableObject
    {
        private double _finallyRechargeBalance;

        public double FinallyRechargeBalance
        {
            get { return _finallyRechargeBalance; }
            set 
            {
                _finallyRechargeBalance = value;  
                RaisePropertyChanged("FinallyRechargeBalance");
            }
        }
    }
}
