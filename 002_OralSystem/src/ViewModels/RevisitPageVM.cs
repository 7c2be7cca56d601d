/*
 * Drives the revisit list page. It queries revisits by date range, patient text, doctor and state
 * into Revisit_list, and opens the add and edit dialogs. The constructor sets the filters and runs
 * the first query. Once SetMessage has run, insert and delete messages from the revisit dialogs
 * re-run the query with the current filters.
 */
using GalaSoft.MvvmLight.Messaging;
using System.Collections.ObjectModel;
using OralSystem.Models;
using MVVM.ViewBaseHelper;
using MVVM.Commands;
using System.Windows;
using OralSystem.Helpers;

namespace OralSystem.ViewModels
{
    class RevisitPageVM : BaseSatisticsVM 
    {
        #region variable
        private ObservableCollection<Revisit_Model> _revisit_list = new ObservableCollection<Revisit_Model>();
        public ObservableCollection<Revisit_Model> Revisit_list
        {
            get { return _revisit_list; }
            set
            {
                _revisit_list = value;
                RaisePropertyChanged("Revisit_list");
            }
        }

        /// <summary>
        /// These are plain auto-properties with no change notice. The query reads whatever value is
        /// current when it runs.
        /// </summary>
        public string query_patient
        {
            get;
            set;
        }

        public string SelectedState
        {
            get;
            set;
        }
        #endregion
        public RevisitPageVM()
        {
            InitDataSource();
            QueryCommandCallback(null);
        }

        /// <summary>
        /// This override does not call base.SetMessage, so the two revisit registrations are the
        /// only ones made by this method.
        /// </summary>
        public override void SetMessage()
        {
            Messenger.Default.Register<object>(this, AppMessageHelper.RevisitMessageTypes.InsertOrUpdateCompleted, p => QueryCommandCallback(null));
            Messenger.Default.Register<object>(this, AppMessageHelper.RevisitMessageTypes.DeleteCompleted, p => QueryCommandCallback(null));
        }

        private void InitDataSource()
        {
            InitList_dentist_items();
        }

        private void InitList_dentist_items()
        {
            DoctorList = EmployeeHelper.GetDoctorList(true,false);
            // The state filter starts as the text "全部" and is passed to the query as is.
            SelectedState = "全部";
            // The initial selection comes from GetInitQueryEmployee, not from an entry of
            // DoctorList.
            SelectDoctor = EmployeeHelper.GetInitQueryEmployee();
        }


        protected override void QueryCommandCallback(Window obj)
        {
            // While no doctor is selected, the query is skipped and the list keeps its previous
            // contents.
            if (SelectDoctor!=null)
            {
                Revisit_list = RevisitHelper.GetDataListFromDB_All(StartTime, EndTime, query_patient, SelectDoctor.ID.ToString(), SelectedState);
            }
        }
        protected override void EditCommandCallback(object obj)
        {
            // The dialog gets ReflectHelper.Copy's result. No rights check or catch surrounds this
            // step.
            Revisit_Model model = (Revisit_Model)ReflectHelper.Copy(obj);
            UIVisualService.ShowDialog("VisitInfoView", new EditVisitInfoVM(model));
        }
        protected override void AddCommandCallback()
        {
            // The add dialog gets a new view model each time, and the list refreshes through the
            // InsertOrUpdateCompleted message.
            UIVisualService.ShowDialog("VisitInfoView", new AddVisitInfoVM());
        }


    }
}
