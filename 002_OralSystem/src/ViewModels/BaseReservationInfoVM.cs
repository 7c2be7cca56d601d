/*
 * Holds the state and commands shared by the add and edit reservation dialogs, which both derive
 * from this class. The constructor loads the event types and the doctor list. CurrentInfoModel
 * holds the record being edited, and its setter searches DoctorList, so the list must be loaded
 * before a model is assigned. Save and delete write through ReservationHelper, send a completion
 * message that list pages react to, show a prompt and close the window passed in. Once SetMessage
 * has run, an EventUpdated message reloads the event types.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using OralSystem.Helpers;
using OralSystem.Models;
using MVVM.ViewBaseHelper;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using MVVM.Commands;

namespace OralSystem.ViewModels
{
    class BaseReservationInfoVM : BaseHasEmployeeVM
    {
        #region variable
        /// <summary>
        /// The field is non-null from the start, so the save and delete callbacks always have a
        /// model to read, even if a subclass never assigns one.
        /// </summary>
        private Reservation_Model currentInfoModel = new Reservation_Model();
        private DelegateCommand showTypeSettingCommand;
        private bool _isEdit;
        private ObservableCollection<ReservationEventModel> _reservationEventList = new ObservableCollection<ReservationEventModel>();
        #endregion
        public BaseReservationInfoVM()
        {
            ReservationEventList = OralSystem.Helpers.ReservationConfigHelper.GetDataListFromDB_type();
            // This must be set here, before any subclass assigns CurrentInfoModel, because that
            // setter looks the dentist up in this list.
            DoctorList = EmployeeHelper.GetDoctorList(false,false);
        }

        public override void SetMessage()
        {
            base.SetMessage();
            // The registration is keyed on this instance and the EventUpdated token. A save in the
            // event settings dialog sends that token, which refreshes the event choices in an open
            // reservation dialog.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<object>(this, AppMessageHelper.ReservationMessageTypes.EventUpdated, p =>
            {
                ReservationEventList = OralSystem.Helpers.ReservationConfigHelper.GetDataListFromDB_type();
            });
        }
       protected override void DeleteCommandCallback(object obj)
       {
           // The base callback runs first, whatever the authority check below decides.
           base.DeleteCommandCallback(obj);
           // When this returns false, nothing is deleted, no message is sent and the window stays
           // open.
           if (AuthorityHelper.ValidateAuthority("删除所有预约信息", "权限不足，请联系管理员！"))
           {
               // The id is passed as a string. On a false result the window stays open and no
               // message is sent.
               if (ReservationHelper.Delete(CurrentInfoModel.reservation_id.ToString()))
               {
                   // The message is sent before the window closes, so handlers such as
                   // ReservationRootVM's reload run while the dialog is still open.
                   GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<object>(null, AppMessageHelper.ReservationMessageTypes.DeleteCompleted);
                   AppPromptHelper.Prompt("删除成功");
                   (obj as Window).Close();
               }
           }
        }
        protected override void SaveCommandCallback(System.Windows.FrameworkElement obj)
       {
           base.SaveCommandCallback(obj);
           // The same call serves both the add and the edit dialog. Only a true result sends
           // InsertOrUpdateCompleted, shows the prompt and closes the window.
           if (ReservationHelper.InsertOrUpdate(CurrentInfoModel))
           {
               Messenger.Default.Send<object>(null, AppMessageHelper.ReservationMessageTypes.InsertOrUpdateCompleted);
               AppPromptHelper.PromptSaveSuccessfully();
               (obj as Window).Close();
           }
        }

        #region

        public ICommand ShowTypeSettingCommand
        {
            get
            {
                // The command is created on first read and the same instance is returned
                // afterwards.
                if (showTypeSettingCommand == null)
                {
                    showTypeSettingCommand = new DelegateCommand(
                        () =>
                        {
                            // The settings dialog sends EventUpdated when it saves, and the
                            // handler registered in SetMessage then reloads ReservationEventList.
                            UIVisualService.ShowDialog("ReversationEventSettingVM", new ReversationEventSettingVM());
                        });
                }
                return showTypeSettingCommand;
            }
        }
        
        /// <summary>
        /// AddReservationVM sets this to false and EditReservationVM sets it to true in their
        /// constructors.
        /// </summary>
        public bool IsEdit
        {
            get { return _isEdit; }
            set
            {
                _isEdit = value;
                RaisePropertyChanged("IsEdit");
            }
        }
        public Reservation_Model CurrentInfoModel
        {
            get
            {
                return currentInfoModel;
            }
            set
            {
                // The model is stored first and its dentist is then replaced inside the model
                // itself. The change notice is raised last, so the view sees the swapped entry.
                // Example: a model carrying a dentist with ID 7 gets DoctorList's own object with
                // ID 7. If no entry has that ID, or the model or its dentist is null, the model is
                // left as it was.
                currentInfoModel = value;
                // The dentist ComboBox selects by reference: use the doctor list's own entry.
                EmployeeModel dentist = value == null || value.reservation_dentist == null ? null : DoctorList.FirstOrDefault(p => p.ID == value.reservation_dentist.ID);
                if (dentist != null)
                {
                    value.reservation_dentist = dentist;
                }
                RaisePropertyChanged("CurrentInfoModel");
            }
        }
        public ObservableCollection<ReservationEventModel> ReservationEventList
        {
            get { return _reservationEventList; }
            set
            {
                _reservationEventList = value;
                RaisePropertyChanged("ReservationEventList");
            }
        }
        #endregion
    }
}
