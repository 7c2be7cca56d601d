/*
 * Holds a name, phone, doctor name and time as bindable properties; each setter stores its value
 * and always raises PropertyChanged with the property's name.
 */
using System;
using System.ComponentModel;


namespace OralSystem.Models
{
    public class User : INotifyPropertyChanged
    {
        private string name;
        private string phone;
        private string doctorName;
        /// <summary>
        /// Time stays at DateTime.MinValue until set.
        /// </summary>
        private DateTime time;
        

        public string Name { get { return name; } set { name = value; OnPropertyChanged("Name"); } }
        public string Phone { get { return phone; } set { phone = value; OnPropertyChanged("Phone"); } }
        public string DoctorName { get { return doctorName; } set { doctorName = value; OnPropertyChanged("DoctorName"); } }
        public DateTime Time { get { return time; } set { time = value; OnPropertyChanged("Time"); } }
       

        public event PropertyChangedEventHandler PropertyChanged;    //可通知属性值修改
        /// <summary>
        /// Raised only when at least one handler is attached.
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
