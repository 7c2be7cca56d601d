/*
 * One statistics row of a name, a count and a total price; the setters notify on every assignment,
 * without comparing against the old value.
 */
using GalaSoft.MvvmLight;

namespace OralSystem.Models
{
    /// <summary>
    /// 统计Model类
    /// </summary>
    public class BaseStatisticsModel : ObservableObject
    {
        private string _name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("Name"); }
        }

        private int _count;
        /// <summary>
        /// 数量
        /// </summary>
        public int Count
        {
            get { return _count; }
            set { _count = value; RaisePropertyChanged("Count"); }
        }

        /// <summary>
        /// TotalPrice is set on its own and is not derived from Count here.
        /// </summary>
        private double _totalPrice;
        /// <summary>
        /// 总价
        /// </summary>
        public double TotalPrice
        {
            get { return _totalPrice; }
            set { _totalPrice = value; RaisePropertyChanged("TotalPrice"); }
        }
    }
}
