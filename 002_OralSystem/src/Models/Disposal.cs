/*
 * Holds one disposal item's code, name, unit, price, count, type and remark as bindable
 * properties; every setter stores the value and then raises PropertyChanged with the property
 * name, even when the value is unchanged.
 */
using System;
using System.ComponentModel;


namespace OralSystem.Models
{
    public class Disposal : INotifyPropertyChanged
    {
        private int code;
        private string name;
        private string unit;
        private decimal price;
        /// <summary>
        /// Count starts at 1, so a new item stands for a single unit until a caller sets another
        /// value.
        /// </summary>
        private int count = 1;
        private string type;
        private string remark;


        public int Code { get { return code; } set { code = value; OnPropertyChanged("Code"); } }
        public string Name { get { return name; } set { name = value; OnPropertyChanged("Name"); } }
        public string Unit { get { return unit; } set { unit = value; OnPropertyChanged("Unit"); } }
        public decimal Price { get { return price; } set { price = value; OnPropertyChanged("Price"); } }
        public int Count { get { return count; } set { count = value; OnPropertyChanged("Count"); } }
        public string Type { get { return type; } set { type = value; OnPropertyChanged("Type"); } }
        public string Remark { get { return remark; } set { remark = value; OnPropertyChanged("Remark"); } }


        public event PropertyChangedEventHandler PropertyChanged;    //可通知属性值修改
        /// <summary>
        /// PropertyChanged is raised only when a handler is attached; with none, the setters just
        /// store the value.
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
