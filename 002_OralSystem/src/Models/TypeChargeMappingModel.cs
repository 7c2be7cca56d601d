/*
 * Holds one aggregated row for a charge type: count, total price, type, date and billing doctor.
 * Count, TotalPrice and ChargeType raise a change on every assignment, while ChargeDate, DoctorID
 * and DoctorName are plain properties that raise nothing, so a bound view keeps showing their
 * first values until it rereads them.
 */
using GalaSoft.MvvmLight;

namespace OralSystem.Models
{
    /// <summary>
    /// 由数据库的收费表和配置表映射出来的最终的收款类型model
    /// </summary>
    public class TypeChargeMappingModel : ObservableObject
    {
        /// <summary>
        /// Held as a double, so the setter accepts fractional counts.
        /// </summary>
        private double _count;
        public double Count
        {
            get
            {
                return _count;
            }
            set
            {
                _count = value;
                RaisePropertyChanged("Count");
            }
        }
        private double _totalPrice;
        public double TotalPrice
        {
            get
            {
                return _totalPrice;
            }
            set
            {
                _totalPrice = value;
                RaisePropertyChanged("TotalPrice");
            }
        }
        private string _chargeType;
        public string ChargeType
        {
            get
            {
                return _chargeType;
            }
            set
            {
                _chargeType = value;
                RaisePropertyChanged("ChargeType");
            }
        }
        private string _chargeDate;
        /// <summary>
        /// 收费日期
        /// </summary>
        public string ChargeDate
        {
            get { return _chargeDate; }
            set { _chargeDate = value; }
        }
        /// <summary>
        /// Held as a string ID, while other models use double IDs.
        /// </summary>
        private string _doctorID;
        /// <summary>
        /// 开单医师
        /// </summary>
        public string DoctorID
        {
            get { return _doctorID; }
            set { _doctorID = value; }
        }
        private string _doctorName;
        /// <summary>
        /// 开单医师姓名
        /// </summary>
        public string DoctorName
        {
            get { return _doctorName; }
            set { _doctorName = value; }
        }
    }
}
