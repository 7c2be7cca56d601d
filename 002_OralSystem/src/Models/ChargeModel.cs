/*
 * Holds one charge and keeps its derived amounts in step as the inputs change. Assigning ThisCost,
 * Discount, Privilege, FinallyOwe_Last, UseSocialSecurity, UsePrecharge or TotalPay cascades
 * through the private Set methods: the discount yields Privilege, the inputs yield FinallyCost and
 * FinallyShouldPay, and FinallyShouldPay with TotalPay yields FinallyOwe and KeepChange. Derived
 * values are assigned through their own setters, so each raises its own notification, and they
 * raise before the property that triggered them. All amounts are doubles.
 */
using GalaSoft.MvvmLight;
using OralSystem.Helpers;
using System;

namespace OralSystem.Models
{
    public class ChargeModel : CustomModelBase
    {
        #region 属性
        private double _chargeID;
        public double ChargeID
        {
            get { return _chargeID; }
            // Like most setters here, this one has no equality guard and notifies on every
            // assignment; only DiscountAction, Discount and Privilege skip unchanged values.
            set
            {
                _chargeID = value;
                RaisePropertyChanged("ChargeID");
            }
        }

        /// <summary>
        /// 收费状态
        /// </summary>
        private string _chargeState = "未付款";
        /// <summary>
        /// Starts with a fixed default text; nothing in this class changes it.
        /// </summary>
        public string ChargeState
        {
            get { return _chargeState; }
            set
            {
                _chargeState = value;
                RaisePropertyChanged("ChargeState");
            }
        }

        /// <summary>
        /// 收费时间
        /// </summary>
        private DateTime chargeTime;
        public DateTime ChargeTime
        {
            get { return chargeTime; }
            set
            {
                chargeTime = value;
                RaisePropertyChanged("ChargeTime");
            }
        }
        private DateTime billTime;
        public DateTime BillTime
        {
            get { return billTime; }
            set
            {
                billTime = value;
                RaisePropertyChanged("BillTime");
            }
        }
        /// <summary>
        /// The string forms of the charge and bill times are not derived from ChargeTime or
        /// BillTime here and have to be assigned separately.
        /// </summary>
        private string chargeTimeStr;
        public string ChargeTimeStr
        {
            get { return chargeTimeStr; }
            set
            {
                chargeTimeStr = value;
                RaisePropertyChanged("ChargeTimeStr");
            }
        }
        private string billTimeStr;
        public string BillTimeStr
        {
            get { return billTimeStr; }
            set
            {
                billTimeStr = value;
                RaisePropertyChanged("BillTimeStr");
            }
        }

        /// <summary>
        /// 主治医生
        /// </summary>
        private EmployeeModel doctor;
        public EmployeeModel Doctor
        {
            get { return doctor; }
            set
            {
                doctor = value;
                RaisePropertyChanged("Doctor");
            }
        }

        /// <summary>
        /// 收费员
        /// </summary>
        private EmployeeModel cashier;
        public EmployeeModel Cashier
        {
            get { return cashier; }
            set
            {
                cashier = value;
                RaisePropertyChanged("Cashier");
            }
        }

        private string discountAction = string.Empty;
        public string DiscountAction
        {
            get { return discountAction; }
            set
            {
                if (discountAction != value)
                {
                    discountAction = value;
                    RaisePropertyChanged("DiscountAction");
                }
            }
        }

        /// <summary>
        /// A percentage of the full price, 100 meaning no discount; SetPrivilege turns it into an
        /// amount taken off ThisCost.
        /// </summary>
        private int discount = 100;
        /// <summary>
        /// 折扣
        /// </summary>
        public int Discount
        {
            get { return discount; }
            set
            {
                if (discount != value)
                {
                    discount = value;
                    // Privilege is recalculated before Discount notifies, so bindings see both
                    // values consistent; back at 100 there is no reduction.
                    if (discount == 100) Privilege = 0;
                    SetPrivilege();
                    RaisePropertyChanged("Discount");
                }
            }
        }

        private double privilege;
        /// <summary>
        /// 减免费
        /// </summary>
        public double Privilege
        {
            get { return privilege; }
            set
            {
                // The guard stops the cascade: SetPrivilege assigns Privilege on every ThisCost
                // change, and an unchanged result ends here without recomputing or notifying.
                if (privilege != value)
                {
                    privilege = value;
                    ValidatePrivilege();
                    // FinallyCost and FinallyShouldPay both subtract Privilege, so both are
                    // refreshed; FinallyShouldPay in turn refreshes FinallyOwe and KeepChange.
                    SetFinallyCost();
                    SetFinallyShouldPay();
                    RaisePropertyChanged("Privilege");
                }
            }
        }

        private void ValidatePrivilege()
        {
        }

        private double finallyOwe_Last;
        /// <summary>
        /// 上次欠费
        /// </summary>
        public double FinallyOwe_Last
        {
            get { return finallyOwe_Last; }
            set
            {
                finallyOwe_Last = value;
                // The previous debt is added into both the total cost and the amount due, so both
                // are recomputed even when the same value is assigned again.
                SetFinallyCost();
                SetFinallyShouldPay();
                RaisePropertyChanged("FinallyOwe_Last");
            }
        }

        private double thisCost;
        /// <summary>
        /// 本次支出
        /// </summary>
        public double ThisCost
        {
            get { return thisCost; }
            set
            {
                thisCost = value;
                // SetPrivilege runs first because FinallyShouldPay and FinallyCost both read
                // Privilege; with a discount other than 100 a changed privilege also recomputes
                // them through the Privilege setter.
                SetPrivilege();
                SetState();
                // These two read only the inputs and Privilege, not each other, so their relative
                // order does not change the results.
                SetFinallyShouldPay();
                SetFinallyCost();
                RaisePropertyChanged("ThisCost");
            }
        }

        private double finallyCost;
        /// <summary>
        /// 合计费用
        /// </summary>
        public double FinallyCost
        {
            get { return finallyCost; }
            set
            {
                // Filled by SetFinallyCost; a value assigned here directly is overwritten the next
                // time an input that feeds it changes.
                finallyCost = value;
                RaisePropertyChanged("FinallyCost");
            }
        }

        /// <summary>
        /// A change of the deduction's Expense recomputes FinallyShouldPay as assigning it does.
        /// </summary>
        private PreChargeModel _usePrecharge;
        /// <summary>
        /// 使用的预存款
        /// </summary>
        public PreChargeModel UsePrecharge
        {
            get { return _usePrecharge; }
            set
            {
                // The old precharge is unsubscribed before the swap so it stops driving
                // recalculation here and no longer holds a reference to this model through its
                // event.
                if (_usePrecharge != null) _usePrecharge.PropertyChanged -= UsePrecharge_PropertyChanged;
                _usePrecharge = value;
                if (_usePrecharge != null) _usePrecharge.PropertyChanged += UsePrecharge_PropertyChanged;
                 // Assigning null leaves FinallyShouldPay at its last value, since
                 // SetFinallyShouldPay applies its formula only while a precharge is attached.
                 SetFinallyShouldPay();
                RaisePropertyChanged("UsePrecharge");
            }
        }

        private void UsePrecharge_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other property names are ignored because SetFinallyShouldPay reads nothing from the
            // precharge except Expense.
            if (e.PropertyName == "Expense") SetFinallyShouldPay();
        }

        private double _useSocialSecurity;
        /// <summary>
        /// 使用的医保
        /// </summary>
        public double UseSocialSecurity
        {
            get { return _useSocialSecurity; }
            set
            {
                _useSocialSecurity = value;
                // Social security is subtracted only from the amount due, never from FinallyCost.
                SetFinallyShouldPay();
                RaisePropertyChanged("UseSocialSecurity");
            }
        }

        private double _finallyShouldPay;
        /// <summary>
        /// 应收金额
        /// </summary>
        public double FinallyShouldPay
        {
            get { return _finallyShouldPay; }
            set
            {
                _finallyShouldPay = value;
                // Any assignment of the amount due, typed or computed, refreshes the shortfall and
                // the change.
                SetFinallyOwe();
                SetKeepChange();
                RaisePropertyChanged("FinallyShouldPay");
            }
        }

        private double totalPay;
        /// <summary>
        /// 病人实收，实付金额
        /// </summary>
        public double TotalPay
        {
            get { return totalPay; }
            set
            {
                totalPay = value;
                // The amount paid feeds the shortfall and the change but never the amount due.
                SetFinallyOwe();
                SetKeepChange();
                SetState();
                RaisePropertyChanged("TotalPay");
            }
        }

        private double finallyOwe;
        /// <summary>
        /// 本次欠费
        /// </summary>
        public double FinallyOwe
        {
            get { return finallyOwe; }
            set
            {
                finallyOwe = value;
                RaisePropertyChanged("FinallyOwe");
            }
        }

        /// <summary>
        /// 实收 - 应收
        /// </summary>
        private double _keepChange;
        public double KeepChange
        {
            get { return _keepChange; }
            set
            {
                _keepChange = value;
                RaisePropertyChanged("KeepChange");
            }
        }

        /// <summary>
        /// Starts with a fixed default text, stored and notified on every assignment.
        /// </summary>
        private string payType = "现金";
        public string PayType
        {
            get { return payType; }
            set
            {
                payType = value;
                RaisePropertyChanged("PayType");
            }
        }

        /// <summary>
        /// 删除原因
        /// </summary>
        private string deleteReason = string.Empty;
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public string DeleteReason
        {
            get { return deleteReason; }
            set
            {
                deleteReason = value;
                RaisePropertyChanged("DeleteReason");
            }
        }

        #endregion

        #region 内部方法
        private void SetState()
        {
        }

        /// <summary>
        /// 计算FinallyOwe
        /// </summary>
        private void SetFinallyOwe()
        {
            //所实现付的款 - 总共应收金额 = 不足部分
            if (TotalPay >=0)
            {
                // This is reached only when the amount paid is non-negative (a refund's is not).
                // Example: due 100, paid 60 gives owe 40; paid 120, or an amount due below 0,
                // gives owe 0.
                double owe = FinallyShouldPay - TotalPay;
                //若实付金额 - 总共应收金额 < 0, 则本次欠费为0
                if (owe < 0)
                {
                    FinallyOwe = 0;
                }
                else
                {
                    FinallyOwe = owe;
                }
            }
        }

        /// <summary>
        /// 计算FinallyCost
        /// </summary>
        private void SetFinallyCost()
        {
            // Example: previous debt 20, this cost 200 and privilege 30 give 190; social security
            // and the precharge are not subtracted here.
            FinallyCost = FinallyOwe_Last + ThisCost - Privilege;
        }

        /// <summary>
        /// 计算应收金额
        /// </summary>
        private void SetFinallyShouldPay()
        {
            // With no precharge attached the formula is skipped and FinallyShouldPay keeps its
            // previous value.
            if (UsePrecharge != null)
            {
                // Example: debt 20 + cost 200 − privilege 30 − social security 50 − precharge
                // expense 40 = 100. A negative result makes SetFinallyOwe give 0 and SetKeepChange
                // give extra change: due −10 with 0 paid gives change 10.
                FinallyShouldPay = FinallyOwe_Last + ThisCost - Privilege - UseSocialSecurity - UsePrecharge.Expense;
            }
        }

        /// <summary>
        /// 收费减免费
        /// </summary>
        private void SetPrivilege()
        {
            // Only runs for a discount other than 100, so a reduction typed in at 100 is kept when
            // ThisCost changes; the Discount setter clears it when the discount goes back to 100.
            if (Discount != 100)
            {
                // Example: ThisCost 200 with Discount 85 gives 200 × 15 / 100 = 30, and ThisCost 0
                // gives 0. A discount above 100 gives a negative privilege.
                Privilege = ThisCost * (100 - Discount) / 100;
            } 
        }

        /// <summary>
        /// 收费折扣
        /// </summary>
        private void SetDiscount()
        {
            if (ThisCost > 0)
            {
            }
        }

        /// <summary>
        /// 计算找零
        /// </summary>
        private void SetKeepChange()
        {
            // Example: due 100 and paid 120 give change 20; paid 60 gives −40, stored as 0, and
            // FinallyOwe carries the shortfall instead.
            double change = TotalPay - FinallyShouldPay;
            if (change < 0)
                KeepChange = 0;
            else
                KeepChange = change;
        }

        #endregion
    }
}
