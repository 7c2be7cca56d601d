/*
 * Lists the current patient's charge records, keeps running totals of cost and payment, and opens
 * the dialogs for adding, editing, refunding, prepaying and printing charges. The list is reloaded
 * from the database on construction and again whenever a messenger notice says the patient, the
 * charge records or the selected treatment record changed. Reloading clears and refills the same
 * collection, so bindings to ChargeModelList keep seeing it. Most commands first pass an authority
 * check and do nothing when it fails. Edit and print work on a reflected copy of the chosen row,
 * so the grid's bound row is left unchanged.
 */
using GalaSoft.MvvmLight.Messaging;
using MVVM;
using MVVM.Commands;
using OralSystem.Helpers;
using OralSystem.Models;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
namespace OralSystem.ViewModels
{
    public class ChargeRootVM : WorkspaceViewModel
    {
        /// <summary>
        /// 收费记录集合
        /// </summary>
        private ObservableCollection<ChargeModel> chargeModelList = new ObservableCollection<ChargeModel>();

        public ObservableCollection<ChargeModel> ChargeModelList
        {
            get { return chargeModelList; }
            set { chargeModelList = value; }
        }

        /// <summary>
        /// Sum of ThisCost over the loaded records; InitDataSource resets it and adds to it.
        /// </summary>
        private double totalCost;

        public double TotalCost
        {
            get { return totalCost; }
            set { totalCost = value; OnPropertyChanged("TotalCost"); }
        }

        /// <summary>
        /// Sum of TotalPay over the loaded records, built the same way as TotalCost.
        /// </summary>
        private double totalRealMoney;

        public double TotalRealMoney
        {
            get { return totalRealMoney; }
            set { totalRealMoney = value; OnPropertyChanged("TotalRealMoney"); }
        }

        private double totalDiscountMoney=0;

        public double TotalDiscountMoney
        {
            get { return totalDiscountMoney; }
            set { totalDiscountMoney = value; OnPropertyChanged("TotalDiscountMoney"); }
        }

        private double totalOwe=0;

        public double TotalOwe
        {
            get { return totalOwe; }
            set { totalOwe = value; OnPropertyChanged("TotalOwe"); }
        }


        /// <summary>
        /// Handlers are registered before the first load, so a notice sent after construction
        /// always triggers a reload.
        /// </summary>
        public ChargeRootVM()
        {
            this.SetMessage();
            this.InitDataSource();
        }

        /// <summary>
        /// ChargeModelList's setter raises no change notice, so the list is emptied and refilled in
        /// place rather than replaced. An empty result leaves the list empty and both totals at
        /// zero.
        /// </summary>
        private void InitDataSource()
        {
            chargeModelList.Clear();
            ObservableCollection<ChargeModel> temp = ChargeHelper.GetDataListFromDB();
            TotalCost = 0;
            TotalRealMoney = 0;
            TotalDiscountMoney = 0;
            if(temp.Count>0)
            {
                // Rows are ordered by the charge time string (yyyy-MM-dd HH:mm:ss), which sorts
                // chronologically as text.
                foreach (ChargeModel model in temp.OrderBy(p=>p.ChargeTimeStr))
                {
                    model.Doctor = model.Doctor;
                    chargeModelList.Add(model);
                    // Each += raises a change notice. With two rows of ThisCost 200 and 150 and
                    // TotalPay 200 and 100, TotalCost ends at 350 and TotalRealMoney at 300.
                    TotalCost += model.ThisCost;
                    TotalRealMoney += model.TotalPay;
                }
            }
        }

        /// <summary>
        /// Builds one summary record from the loaded list. With costs summing to 300, privileges
        /// 50, social security 100, prepaid expense 20 and payments 100: FinallyCost = 250,
        /// FinallyShouldPay = 250 − 100 − 20 = 130, FinallyOwe = 130 − 100 = 30.
        /// </summary>
        private ChargeModel InitTotalChargeModel()
        {
            ChargeModel model = new ChargeModel();
            model.ThisCost = chargeModelList.Sum(p => p.ThisCost);
            model.TotalPay = chargeModelList.Sum(p => p.TotalPay);
            model.FinallyCost = model.ThisCost - chargeModelList.Sum(p => p.Privilege);
            model.FinallyShouldPay = model.FinallyCost - chargeModelList.Sum(p => p.UseSocialSecurity) - chargeModelList.Sum(p => p.UsePrecharge.Expense);
            model.FinallyOwe = model.FinallyShouldPay - model.TotalPay;
            return model;
        }

        /// <summary>
        /// Details come from the database for the current patient ID, not from the records already
        /// in ChargeModelList.
        /// </summary>
        private ObservableCollection<ChargeDetailModel> InitTotalchargeDetailList()
        {
            return ChargeHelper.GetDataListFromDB_detail_bYpatientID(PatientHelper.GetCurrentPatientID_string());
        }

        /// <summary>
        /// All four notices run the same full reload, and their payloads are ignored.
        /// </summary>
        private void SetMessage()
        {
            //当前选择患者信息改变-
            Messenger.Default.Register<object>(this, AppMessageHelper.PatientMessageTypes.ChangePatient, (p) =>
            {
                InitDataSource();
            });

            //添加收费信息成功-
            Messenger.Default.Register<object>(this, AppMessageHelper.ChargeMessageTypes.InsertCompleted, (p) =>
            {
                InitDataSource();
            });
            //删除收费信息成功-
            Messenger.Default.Register<object>(this, AppMessageHelper.ChargeMessageTypes.DeleteCompleted, (p) =>
            {
                InitDataSource();
            });

            //诊疗信息-选择“治疗记录”发生改变-
            Messenger.Default.Register<object>(this, AppMessageHelper.TreatmentInfoMessageTypes.SelectChangeed, (p) =>
            {
                InitDataSource();
            });
        }

        #region ICommand
        private DelegateCommand<ChargeModel> editCommand;
        public ICommand EditCommand
        {
            get
            {
                if (editCommand == null)
                {
                    editCommand = new DelegateCommand<ChargeModel>((p) =>
                    {
                        if (AuthorityHelper.ValidateAuthority("修改收费", "权限不足，请联系管理员！"))
                        {
                            //不能改变binding来源的值
							ChargeModel model = (ChargeModel)ReflectHelper.Copy(p);

                            // Only saved records, with ChargeID above zero, open the edit dialog;
                            // a null copy or an unsaved row does nothing.
                            if (model != null && model.ChargeID > 0)
                            {
                                EditChargeInfoVM vm = new EditChargeInfoVM();
                                vm.SelectChargeModel = model;
                                // ChargeTime keeps the time part of the saved timestamp, because
                                // the edit view joins it back onto the date picked in the dialog
                                // when saving.
                                vm.ChargeTime = DateTimeHelper.ChangeDTStrToTimeStr(model.ChargeTimeStr);
                                // The edit dialog's line items are loaded by the record's
                                // ChargeID.
                                vm.ChargeDetailList = ChargeHelper.GetDataListFromDB_detail(model.ChargeID);

                                ViewBaseHelper.UIVisualService.ShowDialog("ChargeInfoView", vm);
                            }
                        }
                    });
                }
                return editCommand;
            }
        }

        private DelegateCommand addCommand;
        public ICommand AddCommand
        {
            get
            {
                if (addCommand == null)
                {
                    addCommand = new DelegateCommand(() =>
                    {
                        if (AuthorityHelper.ValidateAuthority("新增收费", "权限不足，请联系管理员！"))
                        {
                            // A charge can only be added when a treatment record is current;
                            // otherwise the user is shown a prompt and no dialog opens.
                            if(PatientHelper.IsCurrentTreatInfoNull()==false)
                            {
                                ViewBaseHelper.UIVisualService.ShowDialog("ChargeInfoView", new AddChargeInfoVM());
                            }
                            else
                            {
                                AppPromptHelper.PromptNullTreatmentInfo();
                            }
                        }
                    });
                }
                return addCommand;
            }
        }

      

        /// <summary>
        /// 预交款
        /// </summary>
        private DelegateCommand prechargeCommand;
        public ICommand PrechargeCommand
        {
            get
            {
                if (prechargeCommand == null)
                {
                    prechargeCommand = new DelegateCommand(() =>
                    {
                        if (AuthorityHelper.ValidateAuthority("查看预交款", "权限不足，请联系管理员！"))
                        {
                            ViewBaseHelper.UIVisualService.ShowDialog("PreChargeView", new PreChargeVM());
                        }
                    });
                }
                return prechargeCommand;
            }
        }

        /// <summary>
        /// 自费退费
        /// </summary>
        private DelegateCommand _ownReturnChargeCommand;
        public ICommand OwnReturnChargeCommand
        {
            get
            {
                if (_ownReturnChargeCommand == null)
                {
                    _ownReturnChargeCommand = new DelegateCommand(() =>
                    {
                        // The refund dialog is guarded by the same permission name as adding a
                        // charge.
                        if (AuthorityHelper.ValidateAuthority("新增收费", "权限不足，请联系管理员！"))
                        {
                            ViewBaseHelper.UIVisualService.ShowDialog("OwnReturnChargeView", new OwnReturnChargeVM());
                        }
                    });
                }
                return _ownReturnChargeCommand;
            }
        }

        private DelegateCommand _printAllCommand = null;
        public ICommand PrintAllCommand
        {
            get
            {
                if (_printAllCommand == null)
                {
                    _printAllCommand = new DelegateCommand(() =>
                    {
                        // Prints a summary of all the patient's charges. The totals come from
                        // InitTotalChargeModel, and the details are handed to the renderer. The
                        // preview is modal, with a page width of 200 and a padding of 15.
                        ObservableCollection<ChargeDetailModel> chargeDetailList = InitTotalchargeDetailList();
                        ChargeModel model = this.InitTotalChargeModel();

                        string PreviewUriString = @"/Print/Charge/ChargeAllDoc.xaml";

                        OralSystem.Models.ChargePrintModel printModel = new OralSystem.Models.ChargePrintModel
                        {
                            Charge = model
                        };

                        Print.PrintPreviewWindowSetting psSetting = new Print.PrintPreviewWindowSetting
                        {
                            PageWidth = 200,
                            PagePadding = 15
                        };

                        Window printPreviewWindow = new Print.PrintPreviewWindow(PreviewUriString,
                            printModel, psSetting, new Print.ChargeRender
                            {
          
                                ChargeDetailList = chargeDetailList
                            });
                        printPreviewWindow.Title = "打印预览（纸张：58mm * 210mm）";
                        printPreviewWindow.ShowDialog();
                    });
                }
                return _printAllCommand;
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand<object> _printCommand;
        public ICommand PrintCommand
        {
            get
            {
                if (_printCommand == null)
                {
                    _printCommand = new GalaSoft.MvvmLight.Command.RelayCommand<object>((obj) =>
                    {
                        // Prints a single record straight away. The row is copied first, and only
                        // a record with ChargeID above zero is printed.
                        OralSystem.Models.ChargeModel model = (OralSystem.Models.ChargeModel)OralSystem.Helpers.ReflectHelper.Copy(obj);

                        if (model != null && model.ChargeID > 0)
                        {
                            string PreviewUriString = @"/Print/Charge/ChargeDetailDoc.xaml";
                            OralSystem.Models.ChargePrintModel printModel = new OralSystem.Models.ChargePrintModel
                            {
                                Charge = model
                            };
                            OralSystem.Print.PrintPreviewWindowSetting psSetting = new OralSystem.Print.PrintPreviewWindowSetting
                            {
                                PageWidth = 200,
                                PagePadding = 15
                            };

                            Window printPreviewWindow = new OralSystem.Print.PrintPreviewWindow(PreviewUriString,
                                printModel, psSetting, new OralSystem.Print.ChargeRender());
                            printPreviewWindow.Title = "打印预览（纸张：58mm * 210mm）";
                            // The window is shown and hidden at once, then its print handler is
                            // called directly with null arguments, so the slip prints without the
                            // preview staying on screen.
                            printPreviewWindow.Show();
                            printPreviewWindow.Hide();
                            (printPreviewWindow as OralSystem.Print.PrintPreviewWindow)
                                .Button_Click_Print(null, null);
                        }
                    });
                }
                return _printCommand;
            }
        }

        private DelegateCommand _printSetCommand;
        public ICommand PrintSetCommand
        {
            get
            {
                if (_printSetCommand == null)
                {
                    _printSetCommand = new DelegateCommand(() =>
                    {
                        // Opens the print settings dialog with no authority check.
                        ChargePrintSetVM vm = new ChargePrintSetVM();
                        ViewBaseHelper.UIVisualService.ShowDialog("ChargePrintSetView", vm);
                    });
                }
                return _printSetCommand;
            }
        }
        #endregion

    }
}
