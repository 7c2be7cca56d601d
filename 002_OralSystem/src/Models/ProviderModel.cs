/*
 * Supplier record with a numeric ID, name, contact person and phone. Each is a bindable property
 * that raises a change notification only when the new value differs from the current one.
 */
using GalaSoft.MvvmLight;

namespace OralSystem.Models
{
    public class ProviderModel : CustomModelBase
    {
        /// <summary>
        /// The ID is a double, like the record ID in BaseRecordModel, so comparisons and bindings
        /// treat it as a floating-point number.
        /// </summary>
        private double _ID;
        /// <summary>
        /// 编码
        /// </summary>
        public double ID
        {
            get { return _ID; }
            set
            {
                if (_ID != value)
                {
                    _ID = value;
                    RaisePropertyChanged("ID");
                }
            }
        }

        private string _name;
        /// <summary>
        /// 供应商名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        private string _linkman;
        /// <summary>
        /// 联系人
        /// </summary>
        public string Linkman
        {
            get { return _linkman; }
            set
            {
                if (_linkman != value)
                {
                    _linkman = value;
                    RaisePropertyChanged("Linkman");
                }
            }
        }

        /// <summary>
        /// The phone is stored as given, with no format check applied here.
        /// </summary>
        private string _phone;
        /// <summary>
        /// 电话
        /// </summary>
        public string Phone
        {
            get { return _phone; }
            set
            {
                if (_phone != value)
                {
                    _phone = value;
                    RaisePropertyChanged("Phone");
                }
            }
        }
    }
}
