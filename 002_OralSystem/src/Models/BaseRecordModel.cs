/*
 * Base line of a stock record: which goods, how many, the record's code, its handler and its
 * total. Setting Goods or Count recomputes two derived values. TotalPrice becomes quantity times
 * the goods' price. AlertSate becomes a brush that turns red when the quantity is at or below the
 * goods' alert count. The main setters skip notification when the value is unchanged, so these
 * derived values are only recomputed on a real change.
 */
using GalaSoft.MvvmLight;
using System.Windows.Media;

namespace OralSystem.Models
{
    public class BaseRecordModel : BaseDataGridModel
    {
        private double _iD;
        /// <summary>
        /// 编码
        /// </summary>
        public double ID
        {
            get { return _iD; }
            set
            {
                if (_iD != value)
                {
                    _iD = value;
                    RaisePropertyChanged("ID");
                }
            }
        }

        private string _recordCode;
        /// <summary>
        /// 记录的单号
        /// </summary>
        public string RecordCode
        {
            get { return _recordCode; }
            set
            {
                if (_recordCode != value)
                {
                    _recordCode = value;
                    RaisePropertyChanged("RecordCode");
                }
            }
        }

        private GoodsConfigModel _goods;
        /// <summary>
        /// 商品设置
        /// </summary>
        public GoodsConfigModel Goods
        {
            get { return _goods; }
            set
            {
                if (_goods != value)
                {
                    // The new goods may carry a different price and alert count, so both derived
                    // values are refreshed before listeners hear of the change.
                    _goods = value;
                    SetAlertState();
                    SetTotalPrice();
                    RaisePropertyChanged("Goods");
                }
            }
        }

        private int _count;
        /// <summary>
        /// 商品的数量
        /// </summary>
        public int Count
        {
            get { return _count; }
            set
            {
                if (_count != value)
                {
                    _count = value;
                    // Count is already stored at this point, and both recomputations read it back
                    // through the property, so they must run after the assignment.
                    ValidateCount();
                    // The alert colour follows the quantity as well as the goods.
                    SetAlertState();
                    SetTotalPrice();
                    RaisePropertyChanged("Count");
                }
            }
        }

        /// <summary>
        /// 忽略校验商品的数量
        /// </summary>
        private void ValidateCount()
        {
        }

        private double _totalPrice;
        /// <summary>
        /// 记录的总金额
        /// </summary>
        public double TotalPrice
        {
            get { return _totalPrice; }
            set
            {
                if (_totalPrice != value)
                {
                    _totalPrice = value;
                    RaisePropertyChanged("TotalPrice");
                }
            }
        }

        private string _manager;
        /// <summary>
        /// 经手人
        /// </summary>
        public string Manager
        {
            get
            {
                return _manager;
            }
            set
            {
                if (_manager != value)
                {
                    _manager = value;
                    RaisePropertyChanged("Manager");
                }
            }
        }


        /// <summary>
        /// Starts green, which matches the no-goods case of SetAlertState.
        /// </summary>
        private SolidColorBrush _alertSate = new SolidColorBrush(Colors.Green);
        /// <summary>
        /// 商品入库的状态
        /// </summary>
        public SolidColorBrush AlertSate
        {
            get { return _alertSate; }
            set
            {
                if (_alertSate != value)
                {
                    _alertSate = value;
                    RaisePropertyChanged("AlertSate");
                }
            }
        }

        /// <summary>
        /// 设置商品记录总金额
        /// </summary>
        private void SetTotalPrice()
        {
            // With no goods there is no price, so TotalPrice keeps whatever value it last had
            // instead of dropping to zero. Example: Count 3 and ModelPrice 2.5 give 7.5.
            if (Goods != null)
            {
                TotalPrice = Count * Goods.ModelPrice;
            }
        }

        /// <summary>
        /// 设置商品入库状态
        /// </summary>
        private void SetAlertState()
        {
         
            // Red when stock is at or under the alert threshold: AlertCount 10 with Count 10 or 8
            // is red, Count 11 is green, and no goods means green. A new brush is built each time
            // and never equals the old one by reference, so AlertSate raises its change event on
            // every call.
            if (Goods != null && Goods.AlertCount >= Count)
            {
                AlertSate = new SolidColorBrush(Colors.Red);
            }
            else
            {
                AlertSate = new SolidColorBrush(Colors.Green);
            }
        }
    }
}
