/*
 * Binding state for the login window: phone, two password fields, hospital name, address and
 * contact, and an account-list count. Each setter stores its value and raises PropertyChanged. No
 * checking or comparison of these values is done here.
 */
using GalaSoft.MvvmLight;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 登录窗口的VM
    /// </summary>
    internal class LoginWindowVM:ObservableObject
    {
        #region 属性
        private string _phone;

        public string Phone
        {
            get { return _phone; }
            set { _phone = value; RaisePropertyChanged("Phone"); }
        }
        private string _password1;

        public string Password1
        {
            get { return _password1; }
            set { _password1 = value; RaisePropertyChanged("Password1"); }
        }
        /// <summary>
        /// A second password entry kept separately from Password1; nothing in this class compares
        /// the two.
        /// </summary>
        private string _password2;

        public string Password2
        {
            get { return _password2; }
            set { _password2 = value; RaisePropertyChanged("Password2"); }
        }
        private string _hospitalName;

        public string HospitalName
        {
            get { return _hospitalName; }
            set { _hospitalName = value; RaisePropertyChanged("HospitalName"); }
        }
        private string _hospitalAddress;

        public string HospitalAddress
        {
            get { return _hospitalAddress; }
            set { _hospitalAddress = value; RaisePropertyChanged("HospitalAddress"); }
        }

        private string _hospitalLinkMan;

        public string HospitalLinkMan
        {
            get { return _hospitalLinkMan; }
            set { _hospitalLinkMan = value; RaisePropertyChanged("HospitalLinkMan"); }
        }

        #region AccountListBoxCount
        /// <summary>
        /// A plain count that notifies on set; nothing here derives it from a list.
        /// </summary>
        private int _accountListBoxCount;

        public int AccountListBoxCount
        {
            get { return _accountListBoxCount; }
            set { _accountListBoxCount = value; RaisePropertyChanged("AccountListBoxCount"); }
        }
        #endregion
        #endregion
    }
}
