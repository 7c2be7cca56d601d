/*
 * Prepayment screen. The constructor loads the registrant list, then every prepayment record, then
 * the balance computed from them. Save needs either the add or the edit permission and a positive
 * TempPay; after InsertOrUpdate succeeds it adds the entry, closes the window and starts a fresh
 * entry. Delete asks for confirmation, deletes by PreChargeID, reloads the whole list from the
 * database and recomputes the balance.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using OralSystem.Helpers;
using OralSystem.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 预交款VM
    /// </summary>
    public class PreChargeVM : BaseHasEmployeeVM
    {
        #region Property
        #region 属性
        #region ChargeMethodList
        /// <summary>
        /// Fixed options for the payment method; the setter raises no notification.
        /// </summary>
        private ObservableCollection<string> _chargeMethodList = new ObservableCollection<string>() { "现金", "刷卡", "微信", "支付宝", "其他" };
        public ObservableCollection<string> ChargeMethodList
        {
            get { return _chargeMethodList; }
            set
            {
                _chargeMethodList = value;
            }
        }
        #endregion

        #region PreChargeList
        private ObservableCollection<PreChargeModel> _preChargeList = new ObservableCollection<PreChargeModel>();
        public ObservableCollection<PreChargeModel> PreChargeList
        {
            get { return _preChargeList; }
            set
            {
                _preChargeList = value;
                this.RaisePropertyChanged("PreChargeList");
            }
        }
        #endregion

        #region SelectChargeModel
        /// <summary>
        /// Starts non-null so the form has a binding target; it is replaced after each successful
        /// save.
        /// </summary>
        private PreChargeModel selectChargeModel = new PreChargeModel();

        public PreChargeModel SelectChargeModel
        {
            get { return selectChargeModel; }
            set
            {
                selectChargeModel = value;
                this.RaisePropertyChanged("SelectChargeModel");
            }
        }
        #endregion

        #region FinallyRechargeBalance
        /// <summary>
        /// Set only by InitFinallyRechargeBalance.
        /// </summary>
        private double _finallyRechargeBalance;

        public double FinallyRechargeBalance
        {
            get { return _finallyRechargeBalance; }
            set
            {
                _finallyRechargeBalance = value;
                this.RaisePropertyChanged("FinallyRechargeBalance");
            }
        }

        #endregion
        #endregion

        #endregion

        public PreChargeVM()
        {
            InitDataSource();
        }

        /// <summary>
        /// 初始化数据源
        /// </summary>
        private void InitDataSource()
        {
            //打开预交款
            try
            {
                //初始化登记人
                InitEmployee();
                //从数据库中拿数据
                PreChargeList = PreChargeHelper.GetDataListFromDB();
                //初始化预交款余额
                InitFinallyRechargeBalance();
            }
            catch (Exception ex)
            {
                // Any failure skips the remaining steps. For example, if loading the records
                // throws, the balance is never computed and stays 0.
                LogHelper.CreateLog("统计收费出错", ex);
            }
        }

        /// <summary>
        /// 初始化预交款余额
        /// </summary>
        private void InitFinallyRechargeBalance()
        {
            // Income plus Given minus Expense over every loaded record. Example: incomes of 500,
            // givens of 50 and expenses of 120 give 430. An empty list gives 0.
            FinallyRechargeBalance = PreChargeList.Sum(p => p.Income) + PreChargeList.Sum(p => p.Given) - PreChargeList.Sum(p => p.Expense);
        }


        #region Init
        private void InitEmployee()
        {
            // The registrant choices are the cashier list.
            RegistrantList = EmployeeHelper.GetCashierList(false, false);
        }
        #endregion



        #region 基类(需重写的函数)
        protected override void SaveCommandCallback(FrameworkElement obj)
        {
            // The base save runs before the permission check.
            base.SaveCommandCallback(obj);
            //先判断是否有权限
            if (AuthorityHelper.ValidateAuthority("新增预交款", "权限不足，请联系管理员！") ||
                AuthorityHelper.ValidateAuthority("修改预交款", "权限不足，请联系管理员！"))
            {
                // Zero or a negative amount gets the empty-amount prompt and nothing is saved.
                if (SelectChargeModel.TempPay > 0)
                {
                    //若保存成功，直接跳出界面
                    if (PreChargeHelper.InsertOrUpdate(SelectChargeModel))
                    {
                        //添加item
                        PreChargeList.Add(SelectChargeModel);
                        //提示保存成功
                        AppPromptHelper.PromptSaveSuccessfully();
                        //关闭窗体
                        (obj as Window).Close();
                        // Only a saved entry is cleared; a failed one stays for another try.
                        SelectChargeModel = new PreChargeModel();
                    }
                    else
                    {
                        //提示保存失败
                        AppPromptHelper.PromptSaveFailed();
                    }
                }
                else
                {
                    AppPromptHelper.Prompt("金额不能为空");
                }
            }
        }

        protected override void DeleteCommandCallback(object obj)
        {
            // Declining the confirmation does nothing.
            if (AppPromptHelper.PromptWithReturn_delete())
            {
                PreChargeModel model = obj as PreChargeModel;
                // A parameter that is not a PreChargeModel is reported as a failed delete.
                if (model != null)
                {
                    //从数据库中删除
                    if (PreChargeHelper.Delete(model.PreChargeID))
                    {
                        //界面中删除
                        PreChargeList = PreChargeHelper.GetDataListFromDB();
                        // The list is reloaded from the database instead of removing one item, and
                        // the balance is recomputed from that fresh list.
                        InitFinallyRechargeBalance();
                        AppPromptHelper.DeleteSuccessfully();
                    }
                    else
                    {
                        AppPromptHelper.DeleteFailed();
                    }

                }
                else
                {
                    AppPromptHelper.DeleteFailed();
                }
            }
        }

        #endregion
    }
}
