/*
 * Builds a new charge for the current patient and saves it together with its lines and any
 * prepayment deduction. BaseChargeInfoVM loads the cashier and doctor lists and the latest
 * prepayment balance, and creates the charge. It also keeps UsePrecharge and
 * SelectChargeModel.UsePrecharge pointing at the same deduction, checked against
 * FinallyRechargeBalance. AddChargeInfoVM turns unpaid disposal and prescription records into
 * charge lines and totals them into ThisCost. On save it writes the deduction first, then the
 * charge and its lines, marks the source records as charged and broadcasts a message. The base
 * constructor runs before the derived one, so the charge exists before it is filled.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using OralSystem.Helpers;
using OralSystem.Models;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
namespace OralSystem.ViewModels
{
    public class BaseChargeInfoVM : BaseHasEmployeeVM
    {
        #region 属性

        /// <summary>
        /// Read only by the SelectChargeModel setter. The base constructor assigns the charge while
        /// this is still false, so the edit-mode add-back applies only to later assignments.
        /// </summary>
        private bool _isEdit;
        /// <summary>
        /// 查看模式
        /// </summary>
        public bool IsEdit
        {
            set
            {
                _isEdit = value;
                RaisePropertyChanged("IsEdit");
            }
            get
            {
                return _isEdit;
            }
        }

        /// <summary>
        /// Fixed payment methods offered for selection. Unlike the other properties, the setter
        /// raises no change notification.
        /// </summary>
        ObservableCollection<string> _chargeMethodList = new ObservableCollection<string>
        {
            "现金",
             "刷卡",
             "医保卡",
             "微信",
             "支付宝",
             "其他",
        };

        public ObservableCollection<string> ChargeMethodList
        {
            get { return _chargeMethodList; }
            set { _chargeMethodList = value; }
        }


        /// <summary>
        /// Starts as an empty collection, so InitChargeDetailList normally takes its Clear branch.
        /// </summary>
        ObservableCollection<ChargeDetailModel> _chargeDetailList = new ObservableCollection<ChargeDetailModel>();

        private ChargeModel selectChargeModel;

        public ChargeModel SelectChargeModel
        {
            get { return selectChargeModel; }
            set
            {
                // The balance is adjusted before UsePrecharge is assigned, so the validation in
                // that setter sees the increased balance.
                selectChargeModel = value;
                if (selectChargeModel != null)
                {
                    // In edit mode the charge's own deduction is available again.
                    if (IsEdit && selectChargeModel.UsePrecharge != null)
                    {
                        // Example: a balance of 100 and an existing deduction of 30 give 130
                        // available while editing.
                        FinallyRechargeBalance += selectChargeModel.UsePrecharge.Expense;
                    }
                    // Assigning through the property writes the same object back onto the charge
                    // and validates it.
                    UsePrecharge = selectChargeModel.UsePrecharge;
                }
                RaisePropertyChanged("SelectChargeModel");
            }
        }

        public ObservableCollection<ChargeDetailModel> ChargeDetailList
        {
            get
            {
                return _chargeDetailList;
            }
            set
            {
                _chargeDetailList = value;
                RaisePropertyChanged("ChargeDetailList");
            }
        }

        /// <summary>
        /// Loaded from PreChargeHelper at start-up. It is the upper limit for the deduction in both
        /// ValidateUsePrecharge and ValidationInpput.
        /// </summary>
        private double _finallyRechargeBalance;
        /// <summary>
        /// 最近预交款余额
        /// </summary>
        public double FinallyRechargeBalance
        {
            get
            {
                return _finallyRechargeBalance;
            }
            set
            {
                _finallyRechargeBalance = value;
                RaisePropertyChanged("FinallyRechargeBalance");
            }
        }

        PreChargeModel _usePrecharge;
        public PreChargeModel UsePrecharge
        {
            get { return _usePrecharge; }
            set
            {
                _usePrecharge = value;
                if (SelectChargeModel != null)
                {
                    // Keeps the charge and this property on one deduction object, so edits made
                    // through either are saved with the charge.
                    SelectChargeModel.UsePrecharge = _usePrecharge;
                }
                ValidateUsePrecharge();
                RaisePropertyChanged("UsePrecharge");
            }
        }

        /// <summary>
        /// Runs only when a deduction object is assigned, not when its Expense changes later.
        /// Example: balance 50 and expense 80 give a prompt, and the expense is reset to 0.
        /// </summary>
        void ValidateUsePrecharge()
        {

            if (UsePrecharge != null && UsePrecharge.Expense > FinallyRechargeBalance)
            {
                AppPromptHelper.Prompt("使用金额不能大于可用金额");
                UsePrecharge.Expense = 0;
            }

        }

        #endregion

        #region 初始化
        public BaseChargeInfoVM()
        {
            InitDataSource();
        }
        /// <summary>
        /// Any exception is logged and swallowed. If it occurs before the charge is assigned,
        /// SelectChargeModel stays null, which the derived initialisation and the save path check
        /// for.
        /// </summary>
        void InitDataSource()
        {
            try
            {
                InitEmployee();
                // Loaded before the charge is assigned so the setter's edit-mode add-back works on
                // the current balance.
                FinallyRechargeBalance = PreChargeHelper.GetFinallyBalance();
                //非病例信息状态下
                if (PatientHelper.IsCurrentTreatInfoNull())
                {
                    SelectChargeModel = new ChargeModel()
                    {
                        Cashier = EmployeeHelper.GetInitSelectedEmployee(),
                        Doctor = EmployeeHelper.GetInitSelectedEmployee(),
                        ChargeTimeStr = DateTimeHelper.GetNowInString()
                    };
                }
                else //病例信息状态下
                {
                    // With a current treatment, the doctor is a new EmployeeModel carrying only
                    // that treatment doctor's Name and ID.
                    SelectChargeModel = new ChargeModel()
                    {
                        Cashier = EmployeeHelper.GetInitSelectedEmployee(),
                        Doctor = new EmployeeModel()
                        {
                            Name = PatientHelper.CurrentTreatInfo.Doctor.Name,
                            ID = PatientHelper.CurrentTreatInfo.Doctor.ID
                        },
                        ChargeTimeStr = DateTimeHelper.GetNowInString()
                    };
                }
            }
            catch (Exception e)
            {
                LogHelper.CreateLog("统计收费出错", e);
            }
        }

        void InitEmployee()
        {
            CashierList = EmployeeHelper.GetCashierList(false, false);
            DoctorList = EmployeeHelper.GetDoctorList(false, false);  //所有医生
        }
        #endregion

        /// <summary>
        /// Checks run in order, and the first failure prompts and returns false. With no charge the
        /// input passes. The deduction is checked again here because its Expense can change after
        /// the setter ran. Example: FinallyShouldPay 100 and TotalPay 120 fail only the last check.
        /// </summary>
        protected bool ValidationInpput()
        {
            if (SelectChargeModel != null)
            {
                if (SelectChargeModel.Privilege < 0)
                {
                    AppPromptHelper.Prompt("优惠金额不能小于0");
                    return false;
                }
                if (SelectChargeModel.FinallyCost < 0)
                {
                    AppPromptHelper.Prompt("优惠后总金额不能小于0");
                    return false;
                }
                if (SelectChargeModel.FinallyShouldPay < 0)
                {
                    AppPromptHelper.Prompt("合计应收不能小于0");
                    return false;
                }
                if (SelectChargeModel.TotalPay < 0)
                {
                    AppPromptHelper.Prompt("本次实收不能小于0");
                    return false;
                }

                if (UsePrecharge != null)
                {
                    if (UsePrecharge.Expense > FinallyRechargeBalance)
                    {
                        AppPromptHelper.Prompt("可用预交款不足");
                        return false;
                    }

                    if (UsePrecharge != null && UsePrecharge.Expense < 0)
                    {
                        AppPromptHelper.Prompt("扣减预交款不能小于0");
                        return false;
                    }
                }

                if (SelectChargeModel.TotalPay > SelectChargeModel.FinallyShouldPay)
                {
                    AppPromptHelper.Prompt("本次实收不能大于合计应收金额");
                    return false;
                }

            }
            return true;
        }

        protected override void SaveCommandCallback(FrameworkElement obj)
        {
            base.SaveCommandCallback(obj);
        }
    }

    public class AddChargeInfoVM : BaseChargeInfoVM
    {

        #region
        /// <summary>
        /// The lines must exist before InitSelectChargeModel sums them. UsePrecharge is assigned
        /// last so its setter attaches the deduction to the charge the base constructor created.
        /// </summary>
        public AddChargeInfoVM()
        {
            IsEdit = false;
            InitChargeDetailList();
            InitSelectChargeModel();
            InitUsePrecharge();
        }

        private void InitUsePrecharge()
        {
            UsePrecharge = new PreChargeModel()
            {
                Operation = "扣款"
            };
        }

        #endregion

        /// <summary>
        /// Rebuilds the lines from records still in the unpaid state. Each line sets only one of
        /// the two relation IDs, and the save path uses that ID to mark its source record.
        /// </summary>
        void InitChargeDetailList()
        {
            if (ChargeDetailList == null)
            {
                ChargeDetailList = new ObservableCollection<ChargeDetailModel>();
            }
            else
            {
                ChargeDetailList.Clear();
            }
            //添加处置
            foreach (var item in DisposalRecordHelper.GetDataListFromDB().Where(p => p.ChargeState == "未收费"))
            {
                ChargeDetailList.Add(new ChargeDetailModel()
                {
                    RelationID_disposal = item.DisposalNum,
                    ChargeState = item.ChargeState,
                    Name = item.DisposalName,
                    Price = item.DisposalPrice,
                    Count = item.DisposalCount,
                    TotalPrice = item.DisposalTotalPrice,
                });
            }
            //添加处方
            foreach (var item in PrescriptionHelper.GetDataListFromDB_Detail().Where(p => p.PrescriptionState == "未收费"))
            {
                // The line total is taken from the record's TotalPrice, not computed from price
                // and count.
                ChargeDetailList.Add(new ChargeDetailModel()
                {
                    RelationID_prescription = item.PrescriptionID,
                    ChargeState = item.PrescriptionState,
                    Name = item.Medicine.MedicineName,
                    Price = item.Medicine.DefaultSalePrice,
                    Count = item.MedicineCount,
                    TotalPrice = item.TotalPrice
                });
            }
        }

        void InitSelectChargeModel()
        {
            // ThisCost is the sum of line totals, e.g. lines 50 and 30 give 80; with no lines it
            // is 0. A failed base initialisation leaves no charge to fill.
            if (SelectChargeModel == null)
            {
                return;
            }
            double itemTotal = 0;
            foreach (var item in ChargeDetailList)
            {
                itemTotal += item.TotalPrice;
            }
            SelectChargeModel.ThisCost = itemTotal;
            // Carries forward the outstanding debt read from the database.
            SelectChargeModel.FinallyOwe_Last = ChargeHelper.GetLastOweFromDB();
        }

        /// <summary>
        /// Writes a deduction only when its expense is positive, with the cashier as registrant.
        /// The returned ID is stored so the failure branch of the save can delete it.
        /// </summary>
        void UpdatePrecharge()
        {
            if (SelectChargeModel.UsePrecharge != null && SelectChargeModel.UsePrecharge.Expense > 0)
            {
                SelectChargeModel.UsePrecharge.Registrant = SelectChargeModel.Cashier;
                SelectChargeModel.UsePrecharge.PreChargeID = PreChargeHelper.Insert(SelectChargeModel.UsePrecharge);
            }
        }

        #region 按钮
        protected override void SaveCommandCallback(FrameworkElement obj)
        {
            if (ValidationInpput())
            {
                base.SaveCommandCallback(obj);
                //收费单
                if (SelectChargeModel != null)
                {
                    // The deduction is written before the charge itself, which is why a failed
                    // charge insert removes it again.
                    UpdatePrecharge();
                    // Keeps the date the user chose but replaces the time with the current time.
                    SelectChargeModel.ChargeTimeStr = DateTimeHelper.ChangeDTStrToDateStr(SelectChargeModel.ChargeTimeStr) + " " + DateTimeHelper.ChangeDTStrToTimeStr(DateTime.Now.ToString());
                    SelectChargeModel.ChargeState = "正常收费";
                    // A charge with no items but a payment is recorded as a debt collection.
                    // Example: ThisCost 0 and TotalPay 200.
                    if (SelectChargeModel.ThisCost == 0 && SelectChargeModel.TotalPay > 0)
                    {
                        SelectChargeModel.ChargeState = "收欠款";
                    }
                    // A positive ID means the insert succeeded and links the lines to this charge.
                    double chargeID = ChargeHelper.Insert(SelectChargeModel);
                    if (chargeID > 0)
                    {
                        //收费单明细
                        foreach (var item in ChargeDetailList)
                        {
                            item.ChargeState = "正常收费";
                            item.ChargeID = chargeID;
                            ChargeHelper.Insert_detatil(item);
                            //改变处置状态
                            if (item.RelationID_disposal > 0)
                            {
                                // A positive relation ID shows which kind of source record the
                                // line came from.
                                DisposalRecordHelper.UpdateChargeState(item.RelationID_disposal);
                            }
                            //改变处方状态
                            if (item.RelationID_prescription > 0)
                            {
                                PrescriptionHelper.ChangeChargeState_Info(item.RelationID_prescription.ToString(), "正常收费");
                            }
                        }
                        //发送消息
                        Messenger.Default.Send<object>(null, AppMessageHelper.ChargeMessageTypes.InsertCompleted);
                        AppPromptHelper.PromptSaveSuccessfully();
                        (obj as Window).Close();
                    }
                    else
                    {
                        // The deduction written above is taken back, so saving again does not
                        // deduct it twice.
                        if (SelectChargeModel.UsePrecharge != null && SelectChargeModel.UsePrecharge.PreChargeID > 0 && PreChargeHelper.Delete(SelectChargeModel.UsePrecharge.PreChargeID))
                        {
                            SelectChargeModel.UsePrecharge.PreChargeID = 0;
                        }
                        AppPromptHelper.PromptSaveFailed();
                    }
                }
            }
        }

        #endregion
    }
}
