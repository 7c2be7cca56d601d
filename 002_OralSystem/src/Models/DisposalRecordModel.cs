/*
 * Models one disposal record row for binding, built on CustomModelBase, whose RaisePropertyChanged
 * every setter calls after storing its value. Price and count are linked: setting either one
 * recomputes DisposalTotalPrice from both before announcing its own change. Two commands are
 * created on first use and act on the record itself. DeleteCommand checks permissions against the
 * record's doctor and then broadcasts the instance through the MVVM Light messenger.
 * ShowSelectionCommand opens a selection dialog whose view model holds a reference to this record.
 */
using System.Windows.Input;
using MVVM.Commands;
using OralSystem.Helpers;
using OralSystem.ViewModels;
using GalaSoft.MvvmLight.Messaging;
using MVVM.ViewBaseHelper;

namespace OralSystem.Models
{
    public class DisposalRecordModel : CustomModelBase
    {
        #region  GetProperties

        private string code;

        public string Code
        {
            get { return code; }
            set { 
                code = value;
                RaisePropertyChanged("Code");
            }
        }

        private double disposalNum;

        public double DisposalNum
        {
            get { return disposalNum; }
            set { 
                disposalNum = value;
                RaisePropertyChanged("DisposalNum");
            }
        }

        private string disposalDateTimeStr;

        public string DisposalDateTimeStr
        {
            get { return disposalDateTimeStr; }
            set { 
                disposalDateTimeStr = value;
                RaisePropertyChanged("DisposalDateTimeStr");
            }
        }

        //治疗次数
        private string treatTime = "初诊";

        //处置类型
        private string chargeType = "默认类型";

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

        public string TreatTime
        {
            get { return treatTime; }
            set
            {
                treatTime = value;
                RaisePropertyChanged("TreatTime");
            }
        }

        private string disposalName;

        public string DisposalName
        {
            get { return disposalName; }
            set
            {
                disposalName = value;
                RaisePropertyChanged("DisposalName");
            }
        }

        private string disposalRemark;

        public string DisposalRemark
        {
            get { return disposalRemark; }
            set
            {
                disposalRemark = value;
                RaisePropertyChanged("DisposalRemark");
            }
        }

        private double disposalPrice;

        public double DisposalPrice
        {
            get { return disposalPrice; }
            set
            {
                disposalPrice = value;
                // The total is recalculated here, so its notification fires before the
                // DisposalPrice one; price 30.5 with count 2 gives 61. Because disposalCount
                // starts at 0, setting only the price yields a total of 0.
                DisposalTotalPrice = disposalPrice * disposalCount;
                RaisePropertyChanged("DisposalPrice");
            }
        }

        private int disposalCount;

        public int DisposalCount
        {
            get { return disposalCount; }
            set
            {
                disposalCount = value;
                // This repeats the calculation in DisposalPrice, so the two can be set in either
                // order; price 30.5 followed by count 3 gives 91.5.
                DisposalTotalPrice = disposalPrice * disposalCount;
                RaisePropertyChanged("DisposalCount");
            }
        }

        //每个项目所消费
        private double disposalTotalPrice;

        /// <summary>
        /// DisposalTotalPrice can also be set directly, but the next change to DisposalPrice or
        /// DisposalCount overwrites it with price times count.
        /// </summary>
        public double DisposalTotalPrice
        {
            get { return disposalTotalPrice; }
            set
            {
                disposalTotalPrice = value;
                RaisePropertyChanged("DisposalTotalPrice");
            }
        }

        private string teethPositionEncode;

        public string TeethPositionEncode
        {
            get { return teethPositionEncode; }
            set { 
                teethPositionEncode = value;
                RaisePropertyChanged("TeethPositionEncode");
            }
        }

        public string ChargeType
        {
            get { return chargeType; }
            set { 
                chargeType = value;
                RaisePropertyChanged("ChargeType");
            }
        }

        //收费指定的次数，1代表医生一次收费
        private int chargeNum;

        /// <summary>
        /// ChargeNum is a plain stored value and takes no part in the total price calculation.
        /// </summary>
        public int ChargeNum
        {
            get { return chargeNum; }
            set
            {
                chargeNum = value;
                RaisePropertyChanged("ChargeNum");
            }
        }
        
        //未收费"、"收费中"、"已收费"、"异常"
        private string _chargeState = "未收费";

        /// <summary>
        /// A new record starts as 未收费; the setter accepts any string without checking it against
        /// the states listed above.
        /// </summary>
        public string ChargeState
        {
            get { return _chargeState; }
            set { 
                _chargeState = value;
                RaisePropertyChanged("ChargeState");
            }
        }
        #endregion

        #region  Delete命令

        private DelegateCommand deleteCommand;

        public ICommand DeleteCommand
        {
            get
            {
                // The command is built on first read and the same instance is returned afterwards,
                // so every binding to one record shares a single command.
                if (deleteCommand == null)
                {
                    // Deletion is not done here. The record itself is sent as the message, with
                    // the Delete message type as the token, so only recipients registered for that
                    // token receive it and must remove it.
                    deleteCommand = new DelegateCommand(() =>
                        {
                            // With no Doctor assigned, the command does nothing. Otherwise the
                            // record is sent only if ValidateAllOrSpecified accepts either
                            // permission name together with the doctor's ID as text.
                            if (this.Doctor != null)
                            {
                                //要么所有删除权限，要么指定医生删除权限
                                if (AuthorityHelper.ValidateAllOrSpecified(
                                        "删除所有处置记录",
                                        "删除指定医生的处置记录",
                                        //这里指定的医生是处置记录的医生
                                        this.Doctor.ID.ToString()
                                    )
                                )
                                {
                                    //当前实例DisposalRecordModel发送消息
                                    Messenger.Default.Send(
                                        this,
                                        //发送的是处置记录的删除消息
                                        AppMessageHelper.DisposalRecordMessageTypes.Delete
                                    );
                                }
                            }

                        }
                    );
                }

                return deleteCommand;
            }
        }

        #endregion

        private DelegateCommand showSelectionCommand;

        public ICommand ShowSelectionCommand
        {
            get
            {
                if (showSelectionCommand == null)
                {
                    // Created lazily like DeleteCommand; each execution builds a new view model.
                    showSelectionCommand = new DelegateCommand(() =>
                        {
                            // Opens the dialog by the view name DisposalSelectionView and hands it
                            // a fresh DisposalSelectionVM whose SelectDisposalConfig points at
                            // this record, so the dialog's view model works on this same instance.
                            UIVisualService.ShowDialog("DisposalSelectionView",
                                new DisposalSelectionVM()
                                {
                                    SelectDisposalConfig = this
                                });
                        }
                    );
                }

                return showSelectionCommand;
            }
        }


    }
}
