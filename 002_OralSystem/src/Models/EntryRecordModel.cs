/*
 * Inbound stock record that adds the supplier to the shared record fields; changing the supplier
 * only raises its own notification and touches no derived value.
 */
using GalaSoft.MvvmLight;

namespace OralSystem.Models
{
    public class EntryRecordModel : BaseRecordModel
    {
        private ProviderModel _provider;
        /// <summary>
        /// 供应商
        /// </summary>
        public ProviderModel Provider
        {
            get { return _provider; }
            set
            {
                if (_provider != value)
                {
                    _provider = value;
                    RaisePropertyChanged("Provider");
                }
            }
        }
    }
}
