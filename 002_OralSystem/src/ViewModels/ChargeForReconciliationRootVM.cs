/*
 * Host for the reconciliation tabs. SetContent runs the base implementation, then maps Index 0 to
 * 5 to a newly created child view model. Any other index leaves Content as it is here.
 */
using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.Views;
using System;
using System.Windows;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 收费对账
    /// </summary>
    class ChargeForReconciliationRootVM : BaseSelectItemVM
    {
        public ChargeForReconciliationRootVM()
        {
            // Index 0 maps to ClinicReconciliationVM in SetContent below.
            Index = 0;
        }

        protected override void SetContent()
        {
            base.SetContent();

            // A new instance is built on every call, so returning to a tab starts it fresh.
            switch (Index)
            {
                case 0:
                    Content = new ClinicReconciliationVM();
                    break;
                case 1:
                    Content = new Recon_QueryChargeOrderVM();
                    break;
                case 2:
                    Content = new Recon_QueryExpenseVM();
                    break;
                case 3:
                    Content = new Recon_ExpenseTypeVM();
                    break;
                case 4:
                    Content = new Recon_QueryPrechargeVM();
                    break;
                case 5:
                    Content = new Recon_PrechargeBalanceVM();
                    break;
                default:
                    break;
            }
        }
    }
}
