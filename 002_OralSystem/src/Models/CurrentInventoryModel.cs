/*
 * Stock-take row that extends a record with entry, outgoing and counted quantities and keeps their
 * discrepancy. Any change to EntryCount, OutCount or RealCount recomputes CheckDistance as entry
 * minus outgoing minus counted stock, before the changed property's own notification is raised.
 */
using GalaSoft.MvvmLight;

namespace OralSystem.Models
{
    public class CurrentInventoryModel : BaseRecordModel
    {
        private int _entryCount;
        /// <summary>
        /// 入库数量
        /// 项目需求 盘点的数量为：入库 - 出库
        /// </summary>
        public int EntryCount
        {
            get { return _entryCount; }
            set
            {
                if (_entryCount != value)
                {
                    _entryCount = value;
                    SetCheckDistance();
                    RaisePropertyChanged("EntryCount");
                }
            }
        }

        private int _outCount;
        /// <summary>
        /// 出库数量
        /// </summary>
        public int OutCount
        {
            get { return _outCount; }
            set
            {
                if (_outCount != value)
                {
                    _outCount = value;
                    SetCheckDistance();
                    RaisePropertyChanged("OutCount");
                }
            }
        }

        private int _realCount;
        /// <summary>
        /// 真实库存
        /// </summary>
        public int RealCount
        {
            get { return _realCount; }
            set
            {
                if (_realCount != value)
                {
                    _realCount = value;
                    SetCheckDistance();
                    RaisePropertyChanged("RealCount");
                }
            }
        }

        /// <summary>
        /// 设置盘点差异
        /// </summary>
        private void SetCheckDistance()
        {
            // Positive means the book stock exceeds what was counted, and negative means more was
            // found than booked. Example: entered 20, issued 5, counted 12 gives 3; counted 17
            // gives -2.
            CheckDistance = EntryCount - OutCount - RealCount;
        }

        private int _checkDistance;
        /// <summary>
        /// （入库 - 出库） - 真实库存
        /// </summary>
        public int CheckDistance
        {
            get { return _checkDistance; }
            // CheckDistance can also be assigned directly, but the next change to any of the three
            // inputs overwrites it.
            set
            {
                if (_checkDistance != value)
                {
                    _checkDistance = value;
                    RaisePropertyChanged("CheckDistance");
                }
            }
        }

        /// <summary>
        /// The check time is kept as plain text, with no parsing or format check here.
        /// </summary>
        private string _checkTime;
        /// <summary>
        /// 盘点时间
        /// </summary>
        public string CheckTime
        {
            get { return _checkTime; }
            set
            {
                if (_checkTime != value)
                {
                    _checkTime = value;
                    RaisePropertyChanged("CheckTime");
                }
            }
        }
    }
}
