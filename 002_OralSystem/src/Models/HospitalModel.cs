/*
 * One clinic record of id, name, address, contact details, remark and registrant. Every setter
 * assigns the value and raises PropertyChanged with its own property name without comparing with
 * the old value, so a binding refreshes even when the same value is set again.
 */
using GalaSoft.MvvmLight;

namespace OralSystem.Models
{
    /// <summary>
    /// 诊所Model类
    /// </summary>
    public class HospitalModel : ObservableObject
    {
        /// <summary>
        /// HospitalID is a double, so it holds whole ids exactly only up to 2^53.
        /// </summary>
        private double _hospitalID;
        /// <summary>
        /// 门诊编号
        /// </summary>
        public double HospitalID
        {
            get { return _hospitalID; }
            set { _hospitalID = value; RaisePropertyChanged("HospitalID"); }
        }

        private string _name;
        /// <summary>
        /// 门诊名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("Name"); }
        }

        private string _address;
        /// <summary>
        /// 门诊地址
        /// </summary>
        public string Address
        {
            get { return _address; }
            set { _address = value; RaisePropertyChanged("Address"); }
        }

        private string _linkman;
        /// <summary>
        /// 联系人
        /// </summary>
        public string Linkman
        {
            get { return _linkman; }
            set { _linkman = value; RaisePropertyChanged("Linkman"); }
        }

        /// <summary>
        /// Phone, Email and QQ are plain strings with no format check here.
        /// </summary>
        private string _phone;
        /// <summary>
        /// 联系电话
        /// </summary>
        public string Phone
        {
            get { return _phone; }
            set { _phone = value; RaisePropertyChanged("Phone"); }
        }

        private string _email;
        /// <summary>
        /// 电子邮箱
        /// </summary>
        public string Email
        {
            get { return _email; }
            set { _email = value; RaisePropertyChanged("Email"); }
        }

        private string _qQ;
        /// <summary>
        /// QQ号
        /// </summary>
        public string QQ
        {
            get { return _qQ; }
            set { _qQ = value; RaisePropertyChanged("QQ"); }
        }

        /// <summary>
        /// Remark has no length limit here.
        /// </summary>
        private string _remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; RaisePropertyChanged("Remark"); }
        }

        /// <summary>
        /// Registrant is text like the other fields; nothing here ties it to an account or an
        /// employee record.
        /// </summary>
        private string _registrant;
        /// <summary>
        /// 登记人
        /// </summary>
        public string Registrant
        {
            get { return _registrant; }
            set { _registrant = value; RaisePropertyChanged("Registrant"); }
        }
    }
}
