/*
 * Holds a phone number for data binding, raising a change notification on every assignment, even
 * when the value is unchanged.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using OralSystem.Helpers;

namespace OralSystem.ViewModels
{
    internal class UserRegisterVM : ObservableObject
    {
        private string _phone;
        public string Phone
        {
            get { return _phone; }
            set
            {
                _phone = value;
                this.RaisePropertyChanged("Phone");
            }
        }
    }
}
