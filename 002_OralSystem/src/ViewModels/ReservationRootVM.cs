/*
 * Drives the reservation list page. It filters by doctor, by event type and by a date window from
 * one day back to fourteen days ahead, and loads the matching reservations. It also opens the add
 * and edit dialogs after checking rights. The constructor loads DoctorList and
 * ReservationEventList before selecting their first entries, and only then queries. Once
 * SetMessage has run, messages from the dialogs and from other pages trigger a reload, and an
 * event-type change reloads the event list.
 */
using System;
using MVVM.ViewBaseHelper;
using OralSystem.Models;
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Messaging;
using OralSystem.Helpers;
using System.Windows;

namespace OralSystem.ViewModels
{
    class ReservationRootVM : BaseSatisticsVM 
    {

        public ObservableCollection<Reservation_Model> ReservationList
        {
            get
            {
                return _reservationList;
            }
            set
            {
                this._reservationList = value;
                RaisePropertyChanged("ReservationList");
            }
        }

        public ObservableCollection<ReservationEventModel> ReservationEventList
        {
            get
            {
                return _reservationEventList;
            }
            set
            {
                this._reservationEventList = value;
                RaisePropertyChanged("ReservationEventList");
            }
        }

        public ReservationEventModel SelectReservationEvent
        {
            get
            {
                return _selectReservationEvent;
            }
            set
            {
                this._selectReservationEvent = value;
                RaisePropertyChanged("SelectReservationEvent");
            }
        }

        private ObservableCollection<Reservation_Model> _reservationList = new ObservableCollection<Reservation_Model>();
        private ObservableCollection<ReservationEventModel> _reservationEventList = new ObservableCollection<ReservationEventModel>();
        /// <summary>
        /// This placeholder with TypeID 0 is replaced by ReservationEventList[0] in the constructor
        /// before the first query.
        /// </summary>
        private ReservationEventModel _selectReservationEvent = new ReservationEventModel
       {
           TypeID = 0,
           TypeName ="全部",
           
       };//预约事件

        public ReservationRootVM()
        {
            // This call sets StartTime and EndTime as well as DoctorList, so it must come before
            // the first query.
            InitDoctorList();
            // The filters start on the lists' own "全部" entries, so the ComboBoxes show them.
            SelectDoctor = DoctorList[0];
            // This call passes true, as does the EventUpdated handler; the dialog base class calls
            // it without an argument.
            ReservationEventList =  OralSystem.Helpers.ReservationConfigHelper.GetDataListFromDB_type(true);
            SelectReservationEvent = ReservationEventList[0];
            IninDatasource();
        }

        private void InitDoctorList()
        {
            // Example: a page built at noon queries from noon yesterday to noon fourteen days
            // later.
            StartTime = DateTime.Now.AddDays(-1);
            EndTime = DateTime.Now.AddDays(14);
            DoctorList = EmployeeHelper.GetDoctorList(true, false);
        }
        private void IninDatasource()
        {
            // Both filters are required; if either is null, ReservationList keeps its previous
            // contents.
            if (SelectDoctor != null && SelectReservationEvent != null)
            {
                // The doctor is passed as its ID string and the event as its TypeName, so the
                // selected event's name is the filter value.
                ReservationList = ReservationHelper.GetDataListFromDB(StartTime, EndTime, SelectDoctor.ID.ToString(), SelectReservationEvent.TypeName);
            }
        }

        protected override void AddCommandCallback()
        {
            base.AddCommandCallback();
            if (AuthorityHelper.ValidateAuthority("新增所有医生的预约信息", "权限不足，请联系管理员！"))
            {
                // Each click builds a fresh dialog. Its save and delete send messages that the
                // handlers below turn into a reload.
                UIVisualService.ShowDialog("ReservationInfoView", new AddReservationVM());
            }
        }
        protected override void QueryCommandCallback(Window obj)
        {
            base.QueryCommandCallback(obj);
            IninDatasource();
        }
        protected override void EditCommandCallback(object obj)
        {
            base.EditCommandCallback(obj);
            try
            {
                // The dialog gets ReflectHelper.Copy's result instead of the row object. A failed
                // copy or cast is logged by the catch, and no dialog opens.
                Reservation_Model model = (Reservation_Model)ReflectHelper.Copy(obj);
                if (AuthorityHelper.ValidateAuthority("修改所有的预约信息", "权限不足，请联系管理员！"))
                {
                    UIVisualService.ShowDialog("ReservationInfoView", new EditReservationVM()
                    {
                        CurrentInfoModel = model,
                    });
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("编辑预约出错", ex);
            }
        }
        public override void SetMessage()
        {
            base.SetMessage();

            // Each registration is keyed on this instance and a message token. Four of them simply
            // re-run the query with the current filters.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<object>(this, AppMessageHelper.TreatmentInfoMessageTypes.SelectChangeed, p =>
            {
                IninDatasource();
            });
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<object>(this, AppMessageHelper.PatientMessageTypes.ChangePatient, p =>
            {
                IninDatasource();
            });
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<object>(this, AppMessageHelper.ReservationMessageTypes.InsertOrUpdateCompleted, p =>
            {
                IninDatasource();
            });
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<object>(this, AppMessageHelper.ReservationMessageTypes.DeleteCompleted, p =>
            {
                IninDatasource();
            });
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<object>(this, AppMessageHelper.ReservationMessageTypes.EventUpdated, p =>
            {
                // Only the list is replaced; SelectReservationEvent is not reassigned here.
                ReservationEventList = OralSystem.Helpers.ReservationConfigHelper.GetDataListFromDB_type(true);
            });
        }

    }
}
