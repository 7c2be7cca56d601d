/*
 * Main window view model. Content holds the page for the selected top-level tab, and
 * CurrentPatient and CurrentUser feed the header. Index's getter, not its setter, creates the
 * page: every read builds a fresh view model for the stored index, which defaults to the patient
 * page. The reservation page needs the all-reservations permission. Two messenger registrations
 * keep CurrentPatient in step with patient and visit changes elsewhere, and MoreCommand opens the
 * about dialog.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MVVM.Commands;
using MVVM.ViewBaseHelper;
using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.Views;
using System;
using System.Windows.Input;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 主窗口视图模型
    /// </summary>
    public class MainWindowVM : WorkspaceViewModel
    {
        private object content;
        /// <summary>
        /// TabControl内容绑定属性
        /// </summary>
        public object Content
        {
            get
            {
                return content;
            }
            set
            {

                // Assigning the same reference is ignored, while each new view model is a
                // different reference, so assigning one always raises the event.
                if (content == value)
                {
                    return;
                }
                content = value;
                OnPropertyChanged("Content");
            }
        }

        /// <summary>
        /// Defaults to 1, so PatientVM is the first page created.
        /// </summary>
        private int index = 1;
        /// <summary>
        /// TabControl控件的index变化，则content内容发生变化
        /// </summary>
        public int Index
        {
            get
            {
                // Every read replaces Content with a new view model, so each binding refresh
                // rebuilds the page and discards its state. An index outside 0–6 leaves Content
                // unchanged.
                switch (index)
                {
                    case 0:
                        Content = new IndexVM();
                        break;
                    case 1:
                        Content = new PatientVM();
                        break;
                    case 2:
                        if (AuthorityHelper.ValidateAuthority("查看所有的预约信息"))
                        {
                            Content = new ReservationRootVM();
                        }
                        else
                        {
                            Content = null;
                        }
                        break;
                    case 3:
                        Content = new HuifangVM();
                        break;
                    case 4:
                        Content = new StatisticsRootVM();
                        break;
                    case 5:
                        Content = new WarehouseRootVM();
                        break;
                    case 6:
                        Content = new ManagementVM();
                        break;
                    default:
                        break;
                }
                return index;
            }
            set
            {
                // Setting raises no notification and does not change Content; the page changes on
                // the next read.
                index = value;
            }
        }

        private TreatmentInfoModel currentPatient;
        /// <summary>
        /// 当前患者信息
        /// </summary>
        public TreatmentInfoModel CurrentPatient
        {
            get
            {
                return currentPatient;
            }
            set
            {
                currentPatient = value;
                OnPropertyChanged("CurrentPatient");
            }
        }

        /// <summary>
        /// Captured from EmployeeHelper.CurrentEmployee when this view model is created, so a later
        /// reassignment there shows only if CurrentUser is set.
        /// </summary>
        private EmployeeModel _currentUser = EmployeeHelper.CurrentEmployee;
        /// <summary>
        /// 当前用户
        /// </summary>
        public EmployeeModel CurrentUser
        {
            get { return _currentUser; }
            set
            {
                _currentUser = value;
                OnPropertyChanged("CurrentUser");
            }
        }

        #region"功能方法"
        /// <summary>
        /// 构造函数
        /// </summary>
        public MainWindowVM()
        {
            SetMessage();
        }
        /// <summary>
        /// 注册消息
        /// </summary>
        private void SetMessage()
        {
            // Changing patient or visit elsewhere updates the patient shown in the main window header:
            // ChangePatient carries the chosen patient.
            Messenger.Default.Register<object>(this, AppMessageHelper.PatientMessageTypes.ChangePatient, p =>
            {
                // A payload that is not a PatientModel gives a wrapper whose Patient is null.
                CurrentPatient = new TreatmentInfoModel { Patient = p as PatientModel };
            });
            // The message payload is unused; the patient shown is read from
            // PatientHelper.CurrentTreatInfo.
            Messenger.Default.Register<object>(this, AppMessageHelper.TreatmentInfoMessageTypes.SelectChangeed, p => CurrentPatient = PatientHelper.CurrentTreatInfo);
        }

        #endregion

        #region"命令"
        private RelayCommand<string> _moreCommand;

        /// <summary>
        /// 点击“更多”的命令
        /// </summary>
        public ICommand MoreCommand
        {
            get
            {
                if (_moreCommand == null)
                {
                    _moreCommand = new RelayCommand<string>(p =>
                    {
                        try
                        {
                            // The about dialog is modal, and any exception it throws is logged
                            // instead of shown.
                            new AboutAppView().ShowDialog();
                        }
                        catch (Exception ex)
                        {
                            LogHelper.CreateLog("重置系统配置", ex);
                        }
                    });
                }
                return _moreCommand;
            }
        }
        #endregion

    }
}
