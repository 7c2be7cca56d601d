/*
 * Edits a saved charge record in the shared charge dialog, with IsEdit set. Saving first writes or
 * creates the linked prepayment, then rebuilds the timestamp and charge state, then stores the
 * record and sends InsertCompleted so the charge list reloads. Deleting opens DeleteChargeView,
 * whose confirmed deletion comes back as two messenger notices. The handlers for those notices,
 * registered in SetMessage, delete the prepayment and then the charge record, and finally send
 * DeleteCompleted.
 */
using GalaSoft.MvvmLight.Messaging;
using MVVM;
using OralSystem.Helpers;
using OralSystem.Models;
using System.Windows;
namespace OralSystem.ViewModels
{
    internal class EditChargeInfoVM : BaseChargeInfoVM
    {
        public EditChargeInfoVM()
        {
            IsEdit = true;
        }

        /// <summary>
        /// The time of day the charge was saved with: the date picker gives back the date alone.
        /// </summary>
        public string ChargeTime { get; set; }

        /// <summary>
        /// Copies the cashier onto the prepayment as its registrant. A prepayment that already has
        /// an ID is updated. A new one is inserted only if its Expense is above zero, and the
        /// returned ID is stored on it. A new prepayment with zero expense writes nothing.
        /// </summary>
        private void UpdatePrecharge()
        {
            if(SelectChargeModel.UsePrecharge!=null)
            {
                SelectChargeModel.UsePrecharge.Registrant = SelectChargeModel.Cashier;
                if (SelectChargeModel.UsePrecharge.PreChargeID > 0)
                {
                    PreChargeHelper.InsertOrUpdate(SelectChargeModel.UsePrecharge);
                }
                else if (SelectChargeModel.UsePrecharge.Expense > 0)
                {
                    SelectChargeModel.UsePrecharge.PreChargeID = PreChargeHelper.Insert(SelectChargeModel.UsePrecharge);
                }
            }
        }

        protected override void DeleteCommandCallback(object obj)
        {
            base.DeleteCommandCallback(obj);

            if(AuthorityHelper.ValidateAuthority("删除收费", "权限不足，请联系管理员！"))
            {
                // The dialog is modal and the messenger delivers notices while it is open, so any
                // deletion it triggers has already run when this edit window closes.
                ViewBaseHelper.UIVisualService.ShowDialog("DeleteChargeView", new DeleteChargeVM());

                (obj as Window).Close();
            }
        }

        protected override void SaveCommandCallback(FrameworkElement obj)
        {
            base.SaveCommandCallback(obj);
            if (SelectChargeModel != null && ValidationInpput())
            {
                UpdatePrecharge();
                // Keeps only the date part of the edited timestamp and appends the saved time of
                // day after a space.
                SelectChargeModel.ChargeTimeStr = DateTimeHelper.ChangeDTStrToDateStr(SelectChargeModel.ChargeTimeStr) + " " + ChargeTime;
                SelectChargeModel.ChargeState = "正常收费";
                // A charge with no new cost but a payment above zero is a debt repayment; for
                // example, ThisCost 0 with TotalPay 80 becomes "收欠款", and every other case stays
                // "正常收费".
                if (SelectChargeModel.ThisCost == 0 && SelectChargeModel.TotalPay > 0)
                {
                    SelectChargeModel.ChargeState = "收欠款";
                }
                // The prepayment has already been written by this point, even if storing the
                // charge fails.
                if (ChargeHelper.InsertOrUpdate(SelectChargeModel))
                {
                    Messenger.Default.Send<object>(null, AppMessageHelper.ChargeMessageTypes.InsertCompleted);
                    MessageBox.Show("保存成功！");
                    (obj as Window).Close();
                }
            }
        }

        /// <summary>
        /// Unlike the single-record print in ChargeRootVM, this opens a modal preview rather than
        /// printing directly.
        /// </summary>
        protected override void PrintCommandCallback(object obj)
        {
            string PreviewUriString = @"/Print/Charge/ChargeDetailDoc.xaml";
            ChargePrintModel pm = new ChargePrintModel { Charge = SelectChargeModel };

            Window window = new Print.PrintPreviewWindow(PreviewUriString, pm,
                new Print.PrintPreviewWindowSetting { PageWidth = 200, PagePadding = 15 },
                new Print.ChargeRender());
            window.Title = "打印预览（纸张：58mm * 210mm）";
            window.ShowDialog();
        }

        public override void SetMessage()
        {
            //接收退费信息-
            Messenger.Default.Register<object>(this, AppMessageHelper.ChargeMessageTypes.Delete, (p) =>
            {
                // The payload is the reason text sent by DeleteChargeVM.
                SelectChargeModel.DeleteReason = p.ToString();
                if (ChargeHelper.DeleteDataFromDB(SelectChargeModel))
                {
                    MessageBox.Show("删除成功");
                    Messenger.Default.Send<object>(null, AppMessageHelper.ChargeMessageTypes.DeleteCompleted);
                }
            });

            //收到删除预交款消息-
            Messenger.Default.Register<object>(this, AppMessageHelper.PreChargeMessageTypes.Delete, (p) =>
            {
                // Only a prepayment that already has a database ID is deleted; a missing or
                // unsaved prepayment is skipped silently.
                if (SelectChargeModel != null && SelectChargeModel.UsePrecharge != null)
                {
                    if (SelectChargeModel.UsePrecharge.PreChargeID > 0)
                    {
                        if (PreChargeHelper.Delete(SelectChargeModel.UsePrecharge.PreChargeID))
                        {
                            MessageBox.Show("删除【预收费】成功");
                        }
                        else
                        {
                            MessageBox.Show("删除【预收费】失败");
                        }
                    }
                }
            });
        }

    }
}
