/*
 * Asks for a charge deletion's reason and whether the linked prepayment should also be voided,
 * then announces the deletion by messenger and closes its window. Any open edit view registered
 * for these notices, such as EditChargeInfoVM, does the actual database work.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using MVVM.Commands;
using OralSystem.Helpers;
using System.Windows;
using System.Windows.Input;

namespace OralSystem.ViewModels
{
    class DeleteChargeVM : ViewModelBase
    {
        private string deleteReason=string.Empty;
        /// <summary>
        /// 删除收费的原因
        /// </summary>
        public string DeleteReason
        {
            get { return deleteReason; }
            set { deleteReason = value; RaisePropertyChanged("DeleteReason"); }
        }

        /// <summary>
        /// Defaults to true, so the prepayment is voided unless the user clears it.
        /// </summary>
        private bool _deletePrecharge=true;
        /// <summary>
        /// 是否作废预交款-默认作废
        /// </summary>
        public bool DeletePrecharge
        {
            get { return _deletePrecharge; }
            set { _deletePrecharge = value; RaisePropertyChanged("DeletePrecharge"); }
        }


        private DelegateCommand<Window> deleteCommand;
        public ICommand DeleteCommand
        {
            get
            {
                if (deleteCommand == null)
                {
                    deleteCommand = new DelegateCommand<Window>((p) =>
                    {
                        // Nothing is sent if the user declines the confirmation.
                        if (AppPromptHelper.PromptWithReturn_delete() == false)
                            return;

                        if (DeletePrecharge)
                        {
                            // The prepayment notice is sent before the charge notice, so a
                            // listening edit view deletes the prepayment before it deletes the
                            // charge record.
                            Messenger.Default.Send<object>(null, AppMessageHelper.PreChargeMessageTypes.Delete);
                        }

                        // The reason travels as the message payload. It starts as an empty string,
                        // never null, so a receiver's ToString on it is defined.
                        Messenger.Default.Send<object>(DeleteReason, AppMessageHelper.ChargeMessageTypes.Delete);
                        p.Close();
                    });
                }
                return deleteCommand;
            }
        }
    }
}
