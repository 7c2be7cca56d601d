/*
 * Patient search screen. The constructor loads every patient statistics row once into
 * InfoListTotal and builds the source choices from it. Each query rebuilds InfoList by applying,
 * in turn, an optional date range, an owing filter, a source filter and a text match. The cached
 * full list is the starting point whenever the date range is off; a date query reloads from the
 * helper instead.
 */
using OralSystem.Helpers;
using OralSystem.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace OralSystem.ViewModels
{
    public class CQ_PatientInfoVM : BaseCommandVM_CRUD
    {
        /// <summary>
        /// When true, the query reloads rows for StartTime–EndTime from the helper instead of
        /// starting from the cached full list.
        /// </summary>
        private bool _isUseDate;
        public bool IsUseDate
        {
            get
            {
                return _isUseDate;
            }
            set
            {
                _isUseDate = value;
                RaisePropertyChanged("IsUseDate");
            }
        }

        /// <summary>
        /// When true, only patients whose FinallyOwe is above zero are kept.
        /// </summary>
        private bool _isOwn;
        public bool IsOwn
        {
            get
            {
                return _isOwn;
            }
            set
            {
                _isOwn = value;
                RaisePropertyChanged("IsOwn");
            }
        }

        /// <summary>
        /// Loaded once at construction; queries read it but never reload it.
        /// </summary>
        public ObservableCollection<PatientStatisticsModel> InfoListTotal { get; set; }

        /// <summary>
        /// A plain List, so the view updates only when the whole list is replaced, which each
        /// filter step below does.
        /// </summary>
        private List<PatientStatisticsModel> infolList;
        public List<PatientStatisticsModel> InfoList
        {
            get
            {
                return infolList;
            }
            set
            {
                infolList = value;
                RaisePropertyChanged("InfoList");
            }
        }

        private ObservableCollection<string> _patientSourceList;
        public ObservableCollection<string> PatientSourceList
        {
            get
            {
                return _patientSourceList;
            }
            set
            {
                _patientSourceList = value;
                RaisePropertyChanged("PatientSourceList");
            }
        }

        /// <summary>
        /// The "全部" value means no source filter; it is also the first entry of PatientSourceList.
        /// </summary>
        private string _selectPatientSource = "全部";
        public string SelectPatientSource
        {
            get
            {
                return _selectPatientSource;
            }
            set
            {
                _selectPatientSource = value;
                RaisePropertyChanged("SelectPatientSource");
            }
        }

        /// <summary>
        /// Matched with Contains against name, phone and case number; the empty default matches
        /// every row.
        /// </summary>
        private string _patientInfoString = string.Empty;
        public string PatientInfoString
        {
            get { return _patientInfoString; }
            set
            {
                _patientInfoString = value;
                RaisePropertyChanged("PatientInfoString");
            }
        }

        private DateTime _startTime = DateTime.Now;
        public DateTime StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                _startTime = value;
                RaisePropertyChanged("StartTime");
            }
        }

        private DateTime _endTime = DateTime.Now;
        public DateTime EndTime
        {
            get
            {
                return _endTime;
            }
            set
            {
                _endTime = value;
                RaisePropertyChanged("EndTime");
            }
        }


        public CQ_PatientInfoVM()
        {
            CanExportExccel = AuthorityHelper.ValidateAuthorityNoPrompt("导出统计的Excel");
            InitDataSource();
        }

        private void InitDataSource()
        {
            InitInfoList();
        }

        private void InitInfoList()
        {
            InfoListTotal = CommonQueryHelper.GetPatientInfoList();
            InfoList = InfoListTotal.ToList();
            // Sources come from the full list, with empty ones dropped and duplicates removed,
            // after the "全部" entry; e.g. sources A, B, A and "" give 全部, A, B.
            PatientSourceList = new ObservableCollection<string>(new[] { "全部" }.Concat(InfoListTotal.Select(p => p.PatientInfo.BaseInfo.Source)
                .Where(s => !string.IsNullOrEmpty(s)).Distinct()));
        }

        protected override void QueryCommandCallback(Window obj)
        {
            // Any exception in these steps is logged, and InfoList keeps the value set by the last
            // completed step.
            try
            {
                if (IsUseDate)
                {
                    InfoList = CommonQueryHelper.GetPatientInfoList(StartTime, EndTime).ToList();
                }
                else
                {
                    InfoList = InfoListTotal.ToList();
                }

                if (IsOwn)
                {
                    // Each step replaces InfoList with a narrowed copy, so all active filters
                    // combine with AND.
                    InfoList = InfoList.Where(p => p.FinallyOwe > 0).ToList();
                }

                if (SelectPatientSource != "全部")
                {
                    InfoList = InfoList.Where(p => p.PatientInfo.BaseInfo.Source == SelectPatientSource).ToList();
                }

                // string.Contains is ordinal and case-sensitive, so the typed text must match
                // letter case exactly.
                InfoList = InfoList.Where(p => p.PatientInfo.BaseInfo.Name.Contains(PatientInfoString)
                                      || p.PatientInfo.BaseInfo.Phone.Contains(PatientInfoString)
                                      || p.PatientInfo.CaseModel.CaseNumber.Contains(PatientInfoString)).ToList();
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("搜索患者出错", ex);
            }           
        }
    }
}
