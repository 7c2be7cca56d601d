/*
 * Holds one charge type name and its total amount for reconciliation, raising a change notice
 * whenever either value is set.
 */
using GalaSoft.MvvmLight;
using MVVM.Commands;
using System.Windows;

namespace OralSystem.ViewModels.Charges
{
    //收费类型对账类
    class TypeChargeMappingVM : ObservableObject
    {
        private double _totalPrice;
        /// <summary>
        /// 每种收费类型的总金额
        /// </summary>
        public double TotalPrice
        {
            set
            {
                _totalPrice = value;
                base.RaisePropertyChanged("TotalPrice");
            }
            get
            {
                return _totalPrice;
            }
        }

        private string _chargeType;
        /// <summary>
        /// 待对账收费类型
        /// </summary>
        public string ChargeType
        {
            get { return _chargeType; }
            set { _chargeType = value; RaisePropertyChanged("ChargeType"); }
        }

    }
}
