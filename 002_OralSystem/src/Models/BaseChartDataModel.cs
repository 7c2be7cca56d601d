/*
 * One chart point: a date kept as text and a double value, each setter raising PropertyChanged
 * with its name even when the value is unchanged.
 */
using GalaSoft.MvvmLight;

namespace OralSystem.Models
{
    /// <summary>
    /// 图表数据Model类
    /// </summary>
    public class BaseChartDataModel : ObservableObject
    {
        private string _dateTime;
        /// <summary>
        /// 日期
        /// </summary>
        public string DateTime
        {
            get { return _dateTime; }
            set { _dateTime = value; RaisePropertyChanged("DateTime"); }
        }

        private double _value;
        /// <summary>
        /// 数值
        /// </summary>
        public double Value
        {
            get { return _value; }
            set { _value = value; RaisePropertyChanged("Value"); }
        }
    }
}
