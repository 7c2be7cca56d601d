/*
 * Holds one factory processing order: identifiers, factory and consignee details, doctor, dates,
 * state, prices and its detail lines. Dates are kept twice, as DateTime for display and as
 * yyyy-MM-dd strings for storage; setting SendDate rewrites SendDateStr, and setting ReplyDate
 * rewrites ReplyDateStr. ReplyDate is derived: any change to SendDate or to ProcessingDate runs
 * SetReplyDate, which sets it to SendDate plus ProcessingDate days. Setting a string form directly
 * does not update its DateTime form.
 */
using GalaSoft.MvvmLight;
using OralSystem.Helpers;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace OralSystem.Models
{
    public class FactoryInfoModel : CustomModelBase
    {
        private string _factoryEncode;
        /// <summary>
        /// 编号
        /// </summary>
        public string FactoryEncode
        {
            get { return _factoryEncode; }
            set
            {
                if (_factoryEncode != value)
                {
                    _factoryEncode = value;
                    RaisePropertyChanged("FactoryEncode");
                }
            }
        }

        private string _factoryNum;
        /// <summary>
        /// 编码
        /// </summary>
        public string FactoryNum
        {
            get { return _factoryNum; }
            set
            {
                if (_factoryNum != value)
                {
                    _factoryNum = value;
                    RaisePropertyChanged("FactoryNum");
                }
            }
        }

        private string _factoryName;
        /// <summary>
        /// 工厂
        /// </summary>
        public string FactoryName
        {
            get { return _factoryName; }
            set
            {
                if (_factoryName != value)
                {
                    _factoryName = value;
                    RaisePropertyChanged("FactoryName");
                }
            }
        }

        private string _consignee;
        /// <summary>
        /// 收货人
        /// </summary>
        public string Consignee
        {
            get { return _consignee; }
            set
            {
                if (_consignee != value)
                {
                    _consignee = value;
                    RaisePropertyChanged("Consignee");
                }
            }
        }

        private string _consigneePhone;
        /// <summary>
        /// 收货人电话
        /// </summary>
        public string ConsigneePhone
        {
            get { return _consigneePhone; }
            set
            {
                if (_consigneePhone != value)
                {
                    _consigneePhone = value;
                    RaisePropertyChanged("ConsigneePhone");
                }
            }
        }

        /// <summary>
        /// 加工日期
        /// </summary>
        private int _processingDate;
        /// <summary>
        /// A number of days; SetReplyDate adds it to SendDate, so a negative value puts the reply
        /// date before the send date.
        /// </summary>
        public int ProcessingDate
        {
            get { return _processingDate; }
            set
            {
                if (_processingDate != value)
                {
                    _processingDate = value;
                    // ReplyDate is recomputed before ProcessingDate notifies, so anything reacting
                    // to that notification already sees the new reply date.
                    SetReplyDate();
                    RaisePropertyChanged("ProcessingDate");

                }
            }
        }

        private EmployeeModel _doctor;
        /// <summary>
        /// 医生
        /// </summary>
        public EmployeeModel Doctor
        {
            get { return _doctor; }
            set
            {
                if (_doctor != value)
                {
                    _doctor = value;
                    RaisePropertyChanged("Doctor");
                }
            }
        }

        /// <summary>
        /// 寄往日期
        /// </summary>
        private DateTime sendDate=DateTime.Now;
        /// <summary>
        /// The field initializers give SendDate, SendDateStr, ReplyDate and ReplyDateStr the
        /// construction day, with ReplyDate not offset, since ProcessingDate is still 0.
        /// </summary>
        public DateTime SendDate
        {
            get { return sendDate; }
            set
            {
                // No equality guard, so reassigning the same date still recomputes ReplyDate and
                // notifies.
                sendDate = value;
                // The storage string is refreshed first; its own guard skips that notification
                // when the new value falls on the same day.
                SendDateStr = sendDate.ToString("yyyy-MM-dd");
                // SetReplyDate reads SendDate through the getter, which already returns the new
                // value at this point.
                SetReplyDate();
                RaisePropertyChanged("SendDate");
            }
        }

        /// <summary>
        /// 寄往日期（数据库专用）
        /// </summary>
        private string _sendDateStr=DateTime.Now.ToString("yyyy-MM-dd");
        public string SendDateStr
        {
            get { return _sendDateStr; }
            set
            {
                if (_sendDateStr != value)
                {
                    _sendDateStr = value;
                    RaisePropertyChanged("SendDateStr");
                }
            }
        }

        /// <summary>
        /// 开单日期
        /// </summary>
        public string InfoDateStr { get; set; }

        /// <summary>
        /// 回复日期（数据展示专用）
        /// </summary>
        private DateTime replyDate=DateTime.Now;
        public DateTime ReplyDate
        {
            get { return replyDate; }
            set
            {
                replyDate = value;
                // The stored string keeps only the date, dropping the time of day.
                ReplyDateStr = replyDate.ToString("yyyy-MM-dd");
                RaisePropertyChanged("ReplyDate");
            }
        }

        /// <summary>
        /// 回复日期（数据库专用）
        /// </summary>
        private string _replyDateStr=DateTime.Now.ToString("yyyy-MM-dd");
        public string ReplyDateStr
        {
            get { return _replyDateStr; }
            set
            {
                if (_replyDateStr != value)
                {
                    _replyDateStr = value;
                    RaisePropertyChanged("ReplyDateStr");
                }
            }
        }

        /// <summary>
        /// 订单编号
        /// </summary>
        private string _orderEncode;
        public string OrderEncode
        {
            get { return _orderEncode; }
            set
            {
                if (_orderEncode != value)
                {
                    _orderEncode = value;
                    RaisePropertyChanged("OrderEncode");
                }
            }
        }

        /// <summary>
        /// 加工状态
        /// </summary>
        private string _processingState;
        public string ProcessingState
        {
            get { return _processingState; }
            set
            {
                if (_processingState != value)
                {
                    _processingState = value;
                    RaisePropertyChanged("ProcessingState");
                }
            }
        }

        /// <summary>
        /// 病人价格
        /// </summary>
        private double _patientPrice;
        public double PatientPrice
        {
            get { return _patientPrice; }
            set
            {
                if (_patientPrice != value)
                {
                    _patientPrice = value;
                    RaisePropertyChanged("PatientPrice");
                }
            }
        }

        /// <summary>
        /// 工厂价格
        /// </summary>
        private double _factoryPrice;
        /// <summary>
        /// Patient and factory prices are independent; nothing here computes one from the other.
        /// </summary>
        public double FactoryPrice
        {
            get { return _factoryPrice; }
            set
            {
                if (_factoryPrice != value)
                {
                    _factoryPrice = value;
                    RaisePropertyChanged("FactoryPrice");
                }
            }
        }

        private ObservableCollection<FactoryDetailModel> _detailList;
        /// <summary>
        /// Only swapping the whole collection goes through this setter; adding or removing items
        /// raises the collection's own events, not DetailList.
        /// </summary>
        public ObservableCollection<FactoryDetailModel> DetailList
        {
            get { return _detailList; }
            set
            {
                if (_detailList != value)
                {
                    _detailList = value;
                    RaisePropertyChanged("DetailList");
                }
            }
        }

        /// <summary>
        /// Example: ProcessingDate 7 gives a ReplyDate seven days after SendDate, and ReplyDateStr
        /// becomes that day in yyyy-MM-dd form.
        /// </summary>
        private void SetReplyDate()
        {
            //获取回复日期(单位:天)
            ReplyDate = SendDate.AddDays(ProcessingDate);
        }

    }
}
