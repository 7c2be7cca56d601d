/*
 * Describes one configurable treatment item for a data grid: ID, code, name, price, charge type,
 * category and unit, on top of whatever BaseDataGridModel supplies. Every setter compares with the
 * current value first and raises RaisePropertyChanged with the literal property name only on a
 * change, so repeated edits that keep the same value raise nothing.
 */
using GalaSoft.MvvmLight;

namespace OralSystem.Models
{
    /// <summary>
    /// 处置配置Model类
    /// </summary>
    public class DisposalConfigModel : BaseDataGridModel
    {

        /// <summary>
        /// Held as a double and compared exactly in the setter.
        /// </summary>
        private double _disposalID;
        public double DisposalID
        {
            get { return _disposalID; }
            set 
            {
                if (_disposalID != value) 
                {
                    _disposalID = value;
                    RaisePropertyChanged("DisposalID");
                }
            }
        }
        private string _disposalCode;
        /// <summary>
        /// 处置代码
        /// </summary>
        public string DisposalCode
        {
            get 
            {
                return _disposalCode;
            }
            set 
            {
                if (_disposalCode != value)
                {
                    _disposalCode = value;
                    RaisePropertyChanged("DisposalCode");
                }
            }
        }
        private string _disposalName;
        /// <summary>
        /// 处置名称
        /// </summary>
        public string DisposalName
        {
            get { return _disposalName; }
            set 
            {
                if (_disposalName != value)
                {
                    _disposalName = value;
                    RaisePropertyChanged("DisposalName");
                }
            }
        }
        /// <summary>
        /// Kept as a double, so sums of several prices can carry binary rounding and need
        /// formatting when shown as money.
        /// </summary>
        private double _disposalPrice;
        /// <summary>
        /// 处置价格
        /// </summary>
        public double DisposalPrice
        {
            get { return _disposalPrice; }
            set 
            {
                if (_disposalPrice != value)
                {
                    _disposalPrice = value;
                    RaisePropertyChanged("DisposalPrice");
                }
            }
        }
        /// <summary>
        /// New items start with the charge type "默认类型" instead of null, so code that reads
        /// ChargeType sees a string until someone assigns null.
        /// </summary>
        private string _chargeType = "默认类型";
        /// <summary>
        /// 处置类型
        /// </summary>
        public string ChargeType
        {
            get { return _chargeType; }
            set 
            {
                if (_chargeType != value)
                {
                    _chargeType = value;
                    RaisePropertyChanged("ChargeType");
                }
            }
        }

        /// <summary>
        /// Independent of ChargeType; setting one never changes the other.
        /// </summary>
        private string _disposalType;
        /// <summary>
        /// 处置项目分类
        /// </summary>
        public string DisposalType
        {
            get { return _disposalType; }
            set
            {
                if (_disposalType != value)
                {
                    _disposalType = value;
                    RaisePropertyChanged("DisposalType");
                }
            }
        }

        /// <summary>
        /// Free text with no default, so it is null until assigned.
        /// </summary>
        private string _unit;
        /// <summary>
        /// 处置项目单位
        /// </summary>
        public string Unit
        {
            get { return _unit; }
            set
            {
                if (_unit != value)
                {
                    _unit = value;
                    RaisePropertyChanged("Unit");
                }
            }
        }

    }
}
