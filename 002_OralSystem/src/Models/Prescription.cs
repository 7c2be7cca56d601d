/*
 * Holds one prescription's state, time, doctor name, total price and remark as bindable
 * properties; each setter stores its value and always raises PropertyChanged, whether or not the
 * value changed.
 */
using System;
using System.ComponentModel;


namespace OralSystem.Models
{
    //处方明细
    public class Prescription : INotifyPropertyChanged
    {
        private string state;
        private DateTime preDateTime;
        private string doctor;
        /// <summary>
        /// TotalPrice is a stored decimal; it is not computed here from any line items.
        /// </summary>
        private decimal totalPrice;
        private string remark;


        public string State { get { return state; } set { state = value; OnPropertyChanged("State"); } }
        public DateTime PreDateTime { get { return preDateTime; } set { preDateTime = value; OnPropertyChanged("PreDateTime"); } }
        public string Doctor { get { return doctor; } set { doctor = value; OnPropertyChanged("Doctor"); } }
        public decimal TotalPrice { get { return totalPrice; } set { totalPrice = value; OnPropertyChanged("TotalPrice"); } }
        public string Remark { get { return remark; } set { remark = value; OnPropertyChanged("Remark"); } }


        public event PropertyChangedEventHandler PropertyChanged;    //可通知属性值修改
        /// <summary>
        /// Handlers are invoked only if at least one is attached, and the property name is passed
        /// as a plain string.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                //触发PropertyChanged事件，在客户端进行事件处理，对有指定绑定的控件进行更新
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
