/*
 * Holds one return-visit record as bindable properties: state, name, return time, content, result,
 * doctor name and visit date. Every setter stores its value and always raises PropertyChanged.
 */
using System;
using System.ComponentModel;


namespace OralSystem.Models
{
    public class ReturnInfo : INotifyPropertyChanged
    {
        private string state;
        private string name;
        /// <summary>
        /// ReturnTime and VisitDate are separate values; each stays at DateTime.MinValue until
        /// assigned.
        /// </summary>
        private DateTime returnTime;
        private string content;
        private string result;
        private string doctor;
        private DateTime visitDate;


        public string State { get { return state; } set { state = value; OnPropertyChanged("State"); } }
        public string Name { get { return name; } set { name = value; OnPropertyChanged("Name"); } }
        public DateTime ReturnTime { get { return returnTime; } set { returnTime = value; OnPropertyChanged("ReturnTime"); } }
        public string Content { get { return content; } set { content = value; OnPropertyChanged("Content"); } }
        public string Result { get { return result; } set { result = value; OnPropertyChanged("Result"); } }
        public string Doctor { get { return doctor; } set { doctor = value; OnPropertyChanged("Doctor"); } }
        public DateTime VisitDate { get { return visitDate; } set { visitDate = value; OnPropertyChanged("VisitDate"); } }


        public event PropertyChangedEventHandler PropertyChanged;    //可通知属性值修改
        /// <summary>
        /// Fires only when a handler is attached. The name passed is a literal string, so renaming
        /// a property means updating its string by hand.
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
