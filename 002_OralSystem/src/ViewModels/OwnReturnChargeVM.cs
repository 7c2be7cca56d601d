/*
 * Records an on-site refund. The constructor loads the cashier and doctor lists, then prepares a
 * ChargeModel already marked as a refund, stamped with the current time and tied to the current
 * patient. The doctor comes from the current treatment when one exists. Save rejects negative
 * amounts, stores refunds as negative values, replaces the time of day with the current clock, and
 * inserts the record. On success it broadcasts InsertCompleted and closes the window; on failure
 * it restores the sign.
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
    /// 现场退费VM
    /// </summary>
    public class OwnReturnChargeVM : BaseHasEmployeeVM
    {
        #region Property
        #region 属性
        #region ChargeMethodList
        /// <summary>
        /// Fixed options for the payment method; the setter raises no notification.
        /// </summary>
        private ObservableCollection<string> _chargeMethodList = new ObservableCollection<string>() { "现金", "刷卡", "医保卡", "微信", "支付宝", "其他" };
        public ObservableCollection<string> ChargeMethodList
        {
            get { return _chargeMethodList; }
            set
            {
                _chargeMethodList = value;
            }
        }
        #endregion

        #region ExecuteMethodList
        /// <summary>
        /// The only option matches the ChargeState set at init, so the Contains check in Save
        /// applies to records created here.
        /// </summary>
        private ObservableCollection<string> _executeMethodList = new ObservableCollection<string>() { "退费" };
        public ObservableCollection<string> ExecuteMethodList
        {
            get { return _executeMethodList; }
            set
            {
                _executeMethodList = value;
            }
        }
        #endregion

        #region SelectChargeModel
        private ChargeModel selectChargeModel;

        public ChargeModel SelectChargeModel
        {
            get { return selectChargeModel; }
            set
            {
                selectChargeModel = value;
                this.RaisePropertyChanged("SelectChargeModel");
            }
        }
        #endregion
        #endregion

        #endregion

        public OwnReturnChargeVM()
        {
            InitEmployee();
            InitSelectChargeModel();
        }

        #region Init
        private void InitEmployee()
        {
            CashierList = EmployeeHelper.GetCashierList(false, false);
            DoctorList = EmployeeHelper.GetDoctorList(false, false);
        }

        /// <summary>
        /// 若无当前治疗信息，默认将收费医生设置为当前操作配置人
        /// </summary>
        private void InitSelectChargeModel()
        {
            // With no current treatment, Cashier and Doctor both come from
            // GetInitSelectedEmployee, each through its own call.
            if (PatientHelper.IsCurrentTreatInfoNull())
            {
                SelectChargeModel = new ChargeModel
                {
                    Cashier = EmployeeHelper.GetInitSelectedEmployee(),
                    Doctor = EmployeeHelper.GetInitSelectedEmployee(),
                    ChargeTimeStr = DateTimeHelper.GetNowInString(),
                    ChargeState = "退费"
                };
            }
            else
            {
                // Doctor is a new EmployeeModel holding only Name and ID, not the treatment's own
                // instance.
                SelectChargeModel = new ChargeModel
                {
                    Cashier = EmployeeHelper.GetInitSelectedEmployee(),
                    Doctor = new EmployeeModel
                    {
                        Name = PatientHelper.CurrentTreatInfo.Doctor.Name,
                        ID = PatientHelper.CurrentTreatInfo.Doctor.ID
                    },
                    ChargeTimeStr = DateTimeHelper.GetNowInString(),
                    ChargeState = "退费"
                };
            }
            // The refund belongs to the current patient, also when no visit is selected.
            SelectChargeModel.PatientEncode = PatientHelper.GetCurrentPatientID_double();
        }
        #endregion

        #region 基类(需重写的函数)
        protected override void SaveCommandCallback(FrameworkElement obj)
        {

            // A null model makes Save do nothing.
            if (this.SelectChargeModel != null)
            {
                // Checked before negation, so a zero amount passes and is saved.
                if (this.SelectChargeModel.TotalPay < 0)//金额不能为负数
                {
                    AppPromptHelper.Prompt("金额不能小于0");
                    return;//不执行后续操作
                }

                // Example: an entry of 50 is saved as -50; a failed insert turns it back to 50.
                if (this.SelectChargeModel.ChargeState.Contains("退费"))//退费时 金额为负数
                {
                    this.SelectChargeModel.TotalPay = -this.SelectChargeModel.TotalPay;
                }

            
                // Keeps the date part of the chosen time and appends the current time, so any time
                // of day the user edited is replaced.
                this.SelectChargeModel.ChargeTimeStr = DateTimeHelper.ChangeDTStrToDateStr(this.SelectChargeModel.ChargeTimeStr) + " " + DateTimeHelper.ChangeDTStrToTimeStr(DateTime.Now.ToString());
                //确定保存后 向数据中插入数据
                if (ChargeHelper.Insert(this.SelectChargeModel) > 0)
                {
                    //发送收费更新消息
                    Messenger.Default.Send<object>(null, AppMessageHelper.ChargeMessageTypes.InsertCompleted);
                    //提示保存成功
                    AppPromptHelper.PromptSaveSuccessfully();

                    //关闭窗体
                    (obj as Window).Close();

                }
                else if (this.SelectChargeModel.ChargeState.Contains("退费"))
                {
                    // Without this restore, a second Save would see a negative amount and stop at
                    // the check above. The window stays open, and ChargeTimeStr keeps its
                    // rewritten value.
                    this.SelectChargeModel.TotalPay = -this.SelectChargeModel.TotalPay;
                }

            }
            
        }
        #endregion
    }
}
