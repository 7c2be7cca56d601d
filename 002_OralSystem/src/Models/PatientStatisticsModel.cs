/*
 * Pairs a patient with accumulated cost and owed amount for statistics. Both amounts start at 0
 * and raise a change on every assignment, even with the same value.
 */
using GalaSoft.MvvmLight;

namespace OralSystem.Models
{
    /// <summary>
    /// PatientInfo is a plain auto-property that raises no change event, so only the two amounts
    /// update a bound view when reassigned.
    /// </summary>
    public class PatientStatisticsModel : ObservableObject
    {
        /// <summary>
        /// 病人信息
        /// </summary>
        public PatientModel PatientInfo { get; set; }

        private double finallyCost = 0;
        /// <summary>
        /// 累计消费
        /// </summary>
        public double FinallyCost
        {
            get { return finallyCost; }
            set 
            {
                finallyCost = value;  
                RaisePropertyChanged("FinallyCost");
            }
        }
        private double finallyOwe = 0;
        /// <summary>
        /// 累计欠款
        /// </summary>
        public double FinallyOwe
        {
            get { return finallyOwe; }
            set 
            {
                finallyOwe = value;  
                RaisePropertyChanged("FinallyOwe");
            }
        }
    }
}
