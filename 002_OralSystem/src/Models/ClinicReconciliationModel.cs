/*
 * Holds the figures of one day-end reconciliation as doubles: totals for income, expenditure and
 * balance, plus the parts they are built from, such as charge income, expenses, receivables,
 * recharge income and recharge refunds. Each setter raises its change event only when the value
 * differs by exact floating-point comparison. The class stores every figure as given and derives
 * none of them, so whoever fills it must keep the totals consistent with their parts.
 */
using GalaSoft.MvvmLight;
using System;

namespace OralSystem.Models
{
    /// <summary>
    /// 诊所日结会计算区Model
    /// </summary>
    public class ClinicReconciliationModel : ObservableObject
    {
        private double _income;
        /// <summary>
        /// 诊所总收入
        /// </summary>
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
        private double _expend;
        /// <summary>
        /// 诊所总支出（包括支出，充值款退还）
        /// </summary>
        public double Expend
        {
            get { return _expend; }
            set 
            {
                if (_expend != value)
                {
                    _expend = value;
                    RaisePropertyChanged("Expend");
                }
            }
        }

        /// <summary>
        /// No code here computes this value. For example, setting Income to 500 and Expend to 200
        /// leaves TotalBalance unchanged until it is explicitly assigned 300.
        /// </summary>
        private double _totalBalance;
        /// <summary>
        /// 总剩余=总收入-总支出
        /// </summary>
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
        /// <summary>
        /// Inside this class the name DateTime resolves to this string property, so any code added
        /// here must write the System.DateTime type with its namespace.
        /// </summary>
        private string _dateTime;
        /// <summary>
        /// 结束日期
        /// </summary>
        public string DateTime
        {
            get { return _dateTime; }
            set 
            {
                if (_dateTime != value)
                {
                    _dateTime = value;
                    RaisePropertyChanged("DateTime");
                }
            }
        }

        private double _chargeIncome;
        /// <summary>
        /// 收费收入
        /// </summary>
        public double ChargeIncome
        {
            get { return _chargeIncome; }
            set 
            {
                if (_chargeIncome != value)
                {
                    _chargeIncome = value;
                    RaisePropertyChanged("ChargeIncome");
                }
            }
        }
        private double _output;
        /// <summary>
        /// 支出
        /// </summary>
        public double Output
        {
            get { return _output; }
            set 
            {
                if (_output != value)
                {
                    _output = value;
                    RaisePropertyChanged("Output");
                }
            }
        }

        private double _chargeOwn;
        /// <summary>
        /// 应收账款
        /// </summary>
        public double ChargeOwn
        {
            get { return _chargeOwn; }
            set 
            {
                if (_chargeOwn != value)
                {
                    _chargeOwn = value;
                    RaisePropertyChanged("ChargeOwn");
                }
            }
        }
        private double _preChargeIncome;
        /// <summary>
        /// 充值收入
        /// </summary>
        public double PreChargeIncome
        {
            get { return _preChargeIncome; }
            set 
            {
                if (_preChargeIncome != value)
                {
                    _preChargeIncome = value;
                    RaisePropertyChanged("PreChargeIncome");
                }
            }
        }
        /// <summary>
        /// Kept as its own figure next to Output; the model does not add the two into Expend, and
        /// that sum is left to the code that fills it.
        /// </summary>
        private double _preChargeOutput;
        /// <summary>
        /// 充值支出（退还充值款）
        /// </summary>
        public double PreChargeOutput
        {
            get { return _preChargeOutput; }
            set 
            {
                if (_preChargeOutput != value)
                {
                    _preChargeOutput = value;
                    RaisePropertyChanged("PreChargeOutput");
                }
            }
        }
    }
}
