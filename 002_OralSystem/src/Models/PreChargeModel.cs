/*
 * Models one operation on a patient's prepaid account: operation kind, payment and bill methods,
 * entered amount, income, expense, given amount, registrant and resulting balance. Entering an
 * amount in TempPay is what fills Income and Expense: SetIncomeOrExpense routes the amount to one
 * of them according to Operation and zeroes the other. The defaults describe a cash recharge, with
 * the registrant taken from EmployeeHelper.GetInitSelectedEmployee.
 */
using OralSystem.Helpers;

namespace OralSystem.Models
{
    public class PreChargeModel : CustomModelBase
    {
        #region 预充值账户model
        /// <summary>
        /// 预充值账户model
        /// </summary>

        private double _preChargeID;
        public double PreChargeID
        {
            get { return _preChargeID; }
            set 
            {
                if (_preChargeID != value)
                {
                    _preChargeID = value;
                    RaisePropertyChanged("PreChargeID");
                }
            }
        }
        /// <summary>
        /// Compared as an exact string in SetIncomeOrExpense; any value other than "充值" sends the
        /// amount to Expense.
        /// </summary>
        private string _operation="充值";
        public string Operation
        {
            get { return _operation; }
            set 
            {
                if (_operation != value)
                {
                    _operation = value;
                    RaisePropertyChanged("Operation");
                }
            }
        }
        private string _chargeMethod="现金";
        public string ChargeMethod
        {
            get { return _chargeMethod; }
            set 
            {
                if (_chargeMethod != value)
                {
                    _chargeMethod = value;
                    RaisePropertyChanged("ChargeMethod");
                }
            }
        }
        private string _billMethod;
        public string BillMethod
        {
            get { return _billMethod; }
            set 
            {
                if (_billMethod != value)
                {
                    _billMethod = value;
                    RaisePropertyChanged("BillMethod");
                }
            }
        }
        private double _tempPay;
        public double TempPay
        {
            get { return _tempPay; }
            set 
            {
                if (_tempPay != value)
                {
                    _tempPay = value;
                    // Runs after the field is stored but before TempPay is raised, so listeners to
                    // TempPay already see the matching Income or Expense. Assigning the same
                    // amount again skips the routing.
                    SetIncomeOrExpense();
                    RaisePropertyChanged("TempPay");
                }
            }
        }
        private double _income;
        public double Income
        {
            get { return _income; }
            set
            {
                if (_income != value)
                {
                    _income = value;
                    RaisePropertyChanged("Income");
                }
            }
        }
        private double _expense;
        public double Expense
        {
            get { return _expense; }
            set 
            {
                if (_expense != value)
                {
                    _expense = value;
                    RaisePropertyChanged("Expense");
                }
            }
        }
        /// <summary>
        /// Stored on its own; it takes no part in the Income and Expense routing.
        /// </summary>
        private double _given;
        public double Given
        {
            get { return _given; }
            set 
            {
                if (_given != value)
                {
                    _given = value;
                    RaisePropertyChanged("Given");
                }
            }
        }

        /// <summary>
        /// Filled from EmployeeHelper.GetInitSelectedEmployee at construction, with one call for
        /// each new instance.
        /// </summary>
        private EmployeeModel _registrant = EmployeeHelper.GetInitSelectedEmployee();
        public EmployeeModel Registrant
        {
            get { return _registrant; }
            set 
            {
                if (_registrant != value)
                {
                    _registrant = value;
                    RaisePropertyChanged("Registrant");
                }
            }
        }
        /// <summary>
        /// Not computed here, and Income, Expense and Given never change it, so the caller sets the
        /// resulting balance.
        /// </summary>
        private double _totalBalance;
        public double TotalBalance
        {
            get { return _totalBalance; }
            set 
            {
                if (_totalBalance != value)
                {
                    _totalBalance = value;
                    RaisePropertyChanged("TotalBalance");
                }
            }
        }

        #region 方法

        /// <summary>
        /// Both amounts are zeroed first, so the previous routing never lingers. With Operation
        /// "充值" and TempPay 200, Income becomes 200 and Expense 0; after Operation changes to
        /// anything else, the next TempPay of 50 gives Income 0 and Expense 50. Changing Operation
        /// alone does not rerun this method.
        /// </summary>
        private void SetIncomeOrExpense()
        {
            Income = 0;
            Expense = 0;
            if (Operation == "充值")
            {
                Income = TempPay;
            }
            else
            {
                Expense = TempPay;
            }
        }
        #endregion
        #endregion
    }
}
