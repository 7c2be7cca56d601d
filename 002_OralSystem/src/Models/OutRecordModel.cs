/*
 * Outbound stock record that adds who received the goods, and how, on top of the shared record
 * fields.
 */
using GalaSoft.MvvmLight;

namespace OralSystem.Models
{
    public class OutRecordModel : BaseRecordModel
    {
        /// <summary>
        /// Both fields start as empty strings, so bindings and string comparisons see empty text
        /// rather than null until they are set.
        /// </summary>
        private string _receiver=string.Empty;
        /// <summary>
        /// 领取人/领取部门
        /// </summary>
        public string Receiver
        {
            get { return _receiver; }
            set
            {
                if (_receiver != value)
                {
                    _receiver = value;
                    RaisePropertyChanged("Receiver");
                }
            }
        }
        private string _receiveType = string.Empty;
        /// <summary>
        /// 领取类型
        /// </summary>
        public string ReceiveType
        {
            get { return _receiveType; }
            set
            {
                if (_receiveType != value)
                {
                    _receiveType = value;
                    RaisePropertyChanged("ReceiveType");
                }
            }
        }
    }
}
