/*
 * Holds one charge-detail row for binding: each setter stores the new value and then raises
 * PropertyChanged with the property's name, so bound views refresh. The fields are independent of
 * each other. TotalPrice is stored as given and is not computed from Price and Count, so whoever
 * fills a row must set all three consistently. The notification fires on every assignment, even
 * when the value is unchanged.
 */
namespace OralSystem.Models
{
    /// <summary>
    /// 收费明细
    /// </summary>
    public class ChargeDetailModel : CustomModelBase
    {
        #region RelationID_disposal
        private double _relationID_disposal;

        public double RelationID_disposal
        {
            get { return _relationID_disposal; }
            // The name string passed to RaisePropertyChanged must match the property name exactly,
            // or bindings to it won't refresh; the same holds for every setter below.
            set { _relationID_disposal = value; RaisePropertyChanged("RelationID_disposal"); }
        }
        #endregion

        #region RelationID_prescription
        private double _relationID_prescription;

        public double RelationID_prescription
        {
            get { return _relationID_prescription; }
            set { _relationID_prescription = value; RaisePropertyChanged("RelationID_prescription"); }
        }
        #endregion

        #region ChargeID
        private double _chargeID;

        public double ChargeID
        {
            get { return _chargeID; }
            set { _chargeID = value; RaisePropertyChanged("ChargeID"); }
        }
        #endregion

        #region DateTimeStr
        /// <summary>
        /// Kept as text; nothing here parses or checks its format.
        /// </summary>
        private string _dateTimeStr;

        public string DateTimeStr
        {
            get { return _dateTimeStr; }
            set { _dateTimeStr = value; RaisePropertyChanged("DateTimeStr"); }
        }
        #endregion

        #region Name
        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("Name"); }
        }
        #endregion

        #region Price
        private double _price;

        public double Price
        {
            get { return _price; }
            set { _price = value; RaisePropertyChanged("Price"); }
        }
        #endregion

        #region Count
        private int _count;

        public int Count
        {
            get { return _count; }
            set { _count = value; RaisePropertyChanged("Count"); }
        }
        #endregion

        #region TotalPrice
        private double _totalPrice;

        /// <summary>
        /// Setting Price or Count leaves this value untouched, so an edit to either needs
        /// TotalPrice reassigned to stay in step.
        /// </summary>
        public double TotalPrice
        {
            get { return _totalPrice; }
            set { _totalPrice = value; RaisePropertyChanged("TotalPrice"); }
        }
        #endregion

        #region ChargeState
        private string _chargeState;

        public string ChargeState
        {
            get { return _chargeState; }
            set { _chargeState = value; RaisePropertyChanged("ChargeState"); }
        }
        #endregion
    }
}
