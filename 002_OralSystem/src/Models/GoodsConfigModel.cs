/*
 * Bindable configuration of one goods item: specification, batch, expiry date, alert and usable
 * quantities, and usage notes. The expiry date keeps a yyyy-MM-dd text copy in PeriodOfValidityStr
 * for display, and that copy is updated from the DateTime setter. AlertCount is the threshold that
 * record models compare their quantity against when they pick the alert colour.
 */
using System;
using GalaSoft.MvvmLight;

namespace OralSystem.Models
{
    public class GoodsConfigModel : BaseConfigModel
    {
        /// <summary>
        /// 规格
        /// </summary>
        private string specifications = string.Empty;
        public string Specifications
        {
            get { return specifications; }
            // Unlike most setters here, this one raises its notification even when the value is
            // unchanged; DirectionForUse and AlertCount do the same.
            set
            {
                specifications = value;
                RaisePropertyChanged("Specifications");
            }
        }

        /// <summary>
        /// 批次
        /// </summary>
        private string _batch;
        public string Batch
        {
            get { return _batch; }
            set
            {
                if (_batch != value)
                {
                    _batch = value;
                    RaisePropertyChanged("Batch");
                }
            }
        }

        private DateTime _periodOfValidity;
        /// <summary>
        /// 有效期
        /// 类型：日期
        /// </summary>
        public DateTime PeriodOfValidity
        {
            get { return _periodOfValidity; }
            set
            {
                // Because of this equality check, assigning the default DateTime to a fresh
                // instance changes nothing, and PeriodOfValidityStr stays empty.
                if (_periodOfValidity != value)
                {
                    _periodOfValidity = value;
                    // The text copy is only written from here; setting PeriodOfValidityStr
                    // directly does not change the DateTime.
                    PeriodOfValidityStr = _periodOfValidity.ToString("yyyy-MM-dd");
                    RaisePropertyChanged("PeriodOfValidity");
                }
            }
        }
        private string _periodOfValidityStr = string.Empty;
        /// <summary>
        /// 有效期的字符串 
        /// </summary>
        public string PeriodOfValidityStr
        {
            get { return _periodOfValidityStr; }
            set
            {
                if (_periodOfValidityStr != value)
                {
                    _periodOfValidityStr = value;
                    RaisePropertyChanged("PeriodOfValidityStr");
                }
            }
        }

        private int _alertCount;
        /// <summary>
        /// 预警数量
        ///  类型：数字
        /// </summary>
        public int AlertCount
        {
            get { return _alertCount; }
            // Changing the threshold does not recolour records that already hold this goods item;
            // they recompute only when their own Goods or Count is set.
            set
            {
                _alertCount = value;
                RaisePropertyChanged("AlertCount");
            }
        }

        private int _canUseCount;
        /// <summary>
        /// 可用数量
        /// 类型：数字 
        /// </summary>
        public int CanUseCount
        {
            get { return _canUseCount; }
            set
            {
                if (_canUseCount != value)
                {
                    _canUseCount = value;
                    RaisePropertyChanged("CanUseCount");
                }
            }
        }

        private string directionForUse=string.Empty;
        /// <summary>
        /// 使用说明
        /// 类型：字符串
        /// </summary>
        public string DirectionForUse
        {
            get { return directionForUse; }
            set
            {
                directionForUse = value;
                RaisePropertyChanged("DirectionForUse");
            }
        }
    }
}
