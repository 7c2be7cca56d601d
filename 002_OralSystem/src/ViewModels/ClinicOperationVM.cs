/*
 * Clinic operations dashboard. It loads the income and expenditure series with their totals, plus
 * first-visit and return-visit counts, for the inherited StartTime–EndTime range. ChartDataSource
 * then points at the one series chosen by SelectLineType. The constructor always shows income;
 * each query reloads every series, adds the total-visit series and re-picks the chart series. A
 * newly chosen line type therefore shows only after the next query.
 */
using GalaSoft.MvvmLight.Command;
using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.Views;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 诊所运营
    /// </summary>
    class ClinicOperationVM : BaseSatisticsVM
    {
        /// <summary>
        /// The series the chart binds to; it refers to one of the source lists below rather than a
        /// copy, so it shows whichever list was assigned last.
        /// </summary>
        private ObservableCollection<ClinicOperationModel> _chartDataSource;
        public ObservableCollection<ClinicOperationModel> ChartDataSource
        {
            get
            {
                return _chartDataSource;
            }
            set
            {
                _chartDataSource = value;
                RaisePropertyChanged("ChartDataSource");
            }
        }

        /// <summary>
        /// 收入数据
        /// </summary>
        public ObservableCollection<ClinicOperationModel> IncomeSourceList { get; set;
        }

        /// <summary>
        /// 支出数据
        /// </summary>
        public ObservableCollection<ClinicOperationModel> ExpenditureSourceList { get; set;
        }

        /// <summary>
        /// 初诊人数
        /// </summary>
        public ObservableCollection<ClinicOperationModel> FirstVisitSourceList { get; set;
        }

        /// <summary>
        /// 复诊人数
        /// </summary>
        public ObservableCollection<ClinicOperationModel> ReturnVisitSourceList { get; set;
        }

        /// <summary>
        /// 总人数
        /// </summary>
        public ObservableCollection<ClinicOperationModel> TotalVisitSourceList { get; set;
        }

        private ObservableCollection<PreChargeModel> _preChargeList;
        public ObservableCollection<PreChargeModel> PreChargeList
        {
            get
            {
                return _preChargeList;
            }
            set
            {
                _preChargeList = value;
                RaisePropertyChanged("PreChargeList");
            }
        }

        /// <summary>
        /// Sum of Value over IncomeSourceList, recomputed by InitIncome.
        /// </summary>
        private double _totalIncome;
        /// <summary>
        /// 收入总计
        /// </summary>
        public double TotalIncome
        {
            get
            {
                return _totalIncome;
            }
            set
            {
                _totalIncome = value;
                RaisePropertyChanged("TotalIncome");
            }
        }

        /// <summary>
        /// Sum of Value over ExpenditureSourceList, recomputed by InitExpend.
        /// </summary>
        private double _totalExpenditure;
        /// <summary>
        /// 支出总计
        /// </summary>
        public double TotalExpenditure
        {
            get
            {
                return _totalExpenditure;
            }
            set
            {
                _totalExpenditure = value;
                RaisePropertyChanged("TotalExpenditure");
            }
        }

        /// <summary>
        /// Sum of first-visit values cast to int, so any fractional part is dropped; e.g. 3.7
        /// becomes 3.
        /// </summary>
        private int _firstVisitCount;
        /// <summary>
        /// 初诊人数
        /// </summary>
        public int FirstVisitCount
        {
            get
            {
                return _firstVisitCount;
            }
            set
            {
                _firstVisitCount = value;
                RaisePropertyChanged("FirstVisitCount");
            }
        }

        private int _returnVisitCount;
        /// <summary>
        /// 复诊人数
        /// </summary>
        public int ReturnVisitCount
        {
            get
            {
                return _returnVisitCount;
            }
            set
            {
                _returnVisitCount = value;
                RaisePropertyChanged("ReturnVisitCount");
            }
        }

        /// <summary>
        /// First-visit count plus return-visit count, set in InitPatientCount; it is not read from
        /// TotalVisitSourceList.
        /// </summary>
        private int _totalCount;
        /// <summary>
        /// 总人数
        /// </summary>
        public int TotalCount
        {
            get
            {
                return _totalCount;
            }
            set
            {
                _totalCount = value;
                RaisePropertyChanged("TotalCount");
            }
        }

        /// <summary>
        /// Must equal one of the five case labels in QueryCommandCallback; any other text leaves
        /// the chart series unchanged.
        /// </summary>
        private string _selectLineType = "收入";
        public string SelectLineType
        {
            get
            {
                return _selectLineType;
            }
            set
            {
                _selectLineType = value;
                RaisePropertyChanged("SelectLineType");
            }
        }

        public ClinicOperationVM()
        {
            InitDataSource();
        }

        /// <summary>
        /// Income must load before ChartDataSource is set, because the chart starts on the income
        /// series.
        /// </summary>
        private void InitDataSource()
        {
            InitIncome();
            InitExpend();
            InitPatientCount();

            ChartDataSource = IncomeSourceList;
        }

        private void InitExpend()
        {
            // false selects expenditure here, while InitIncome passes true for income.
            ExpenditureSourceList = ClinicOperationHelper.GetIncomeOrExpendList(StartTime, EndTime, false);
            TotalExpenditure = ExpenditureSourceList.Sum(p => p.Value);
        }

        private void InitPatientCount()
        {
            // true asks for first visits and false for return visits; their two totals are added
            // into TotalCount.
            FirstVisitSourceList = ClinicOperationHelper.GetPatientCountList(StartTime, EndTime, true);
            ReturnVisitSourceList = ClinicOperationHelper.GetPatientCountList(StartTime, EndTime, false);
            FirstVisitCount = (int)FirstVisitSourceList.Sum(p => p.Value);
            ReturnVisitCount = (int)ReturnVisitSourceList.Sum(p => p.Value);
            TotalCount = FirstVisitCount + ReturnVisitCount;
        }

        private void InitIncome()
        {
            IncomeSourceList = ClinicOperationHelper.GetIncomeOrExpendList(StartTime, EndTime, true);
            TotalIncome = IncomeSourceList.Sum(p => p.Value);
        }

        protected override void QueryCommandCallback(Window obj)
        {
            // The reloads below read StartTime and EndTime after the base callback has run.
            base.QueryCommandCallback(obj);

            InitIncome();
            InitExpend();

            InitPatientCount();

            // The total-visit series is loaded only here, so before the first query it is unset,
            // and choosing "总人数" needs a query to fill it.
            TotalVisitSourceList = ClinicOperationHelper.GetPatientCountList(StartTime, EndTime);
            // The chart follows the selected label; e.g. "支出" shows ExpenditureSourceList and
            // "总人数" shows TotalVisitSourceList.
            switch (SelectLineType)
            {
                case "收入":
                    ChartDataSource = IncomeSourceList;
                    break;
                case "支出":
                    ChartDataSource = ExpenditureSourceList;
                    break;
                case "初诊人数":
                    ChartDataSource = FirstVisitSourceList;
                    break;
                case "复诊人数":
                    ChartDataSource = ReturnVisitSourceList;
                    break;
                case "总人数":
                    ChartDataSource = TotalVisitSourceList;
                    break;
                default:
                    break;
            }
        }
    }
}
