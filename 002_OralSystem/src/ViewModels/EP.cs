/*
 * Five doctor statistics view models. The charge-type and project-detail screens load the doctor
 * list, select its first doctor and fetch charge rows for that doctor and the time range. The
 * patient-number, workload and income screens reuse BaseEmployeePerformanceVM and differ in the
 * Action key. Workload and income also turn InfoList into a date-keyed chart series, which the
 * chart helper then reshapes over the whole period. Each constructor runs one query at once, so
 * the screen opens with data.
 */
using OralSystem.Helpers;
using OralSystem.Models;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 按收费方式统计
    /// </summary>
    public class EP_ChargeTypeVM : BaseSatisticsVM
    {
        private ObservableCollection<TypeChargeMappingModel> _infoList;
        public ObservableCollection<TypeChargeMappingModel> InfoList
        {
            get
            {
                return _infoList;
            }
            set
            {
                _infoList = value;
                RaisePropertyChanged("InfoList");
            }
        }

        protected override void QueryCommandCallback(Window obj)
        {
            base.QueryCommandCallback(obj);
            if (SelectDoctor != null)
            {
                // The doctor ID is sent as a string; InfoList is replaced only when a doctor is
                // selected.
                InfoList = ChargeHelper.GetListInType_GroupByDoctorAndDate(StartTime, EndTime, SelectDoctor.ID.ToString());
            }
        }

        public EP_ChargeTypeVM()
        {
            CanExportExccel = AuthorityHelper.ValidateAuthorityNoPrompt("导出统计的Excel");
            DoctorList = EmployeeHelper.GetDoctorList(true, false);
            // DoctorList needs at least one entry here, since its first entry becomes the default
            // doctor.
            SelectDoctor = DoctorList[0];
            // Queries once with no window, so the view opens already filled.
            QueryCommandCallback(null);
        }
    }

    /// <summary>
    /// 医生项目统计
    /// </summary>
    public class EP_ProjectDetailVM : BaseSatisticsVM
    {
        private ObservableCollection<TypeChargeMappingModel> _infoList;
        public ObservableCollection<TypeChargeMappingModel> InfoList
        {
            get
            {
                return _infoList;
            }
            set
            {
                _infoList = value;
                RaisePropertyChanged("InfoList");
            }
        }

        protected override void QueryCommandCallback(Window obj)
        {
            base.QueryCommandCallback(obj);
            if (SelectDoctor != null)
            {
                // Same doctor and range inputs as the charge-type screen, but a different
                // ChargeHelper grouping.
                InfoList = ChargeHelper.GetListInDetail_GroupByDoctorAndDisposal(StartTime, EndTime, SelectDoctor.ID.ToString());
            }
        }

        public EP_ProjectDetailVM()
        {
            CanExportExccel = AuthorityHelper.ValidateAuthorityNoPrompt("导出统计的Excel");
            DoctorList = EmployeeHelper.GetDoctorList(true, false);
            SelectDoctor = DoctorList[0];

            QueryCommandCallback(null);
        }
    }

    /// <summary>
    /// 医生接待人数统计
    /// </summary>
    public class EP_PatientNumberVM : BaseEmployeePerformanceVM
    {
        public EP_PatientNumberVM()
        {
            CanExportExccel = AuthorityHelper.ValidateAuthorityNoPrompt("导出统计的Excel");
            // Action must be set before the query, because the base callback passes it to the
            // helper.
            Action = "EP_PatientNumber";
            QueryCommandCallback(null);
        }
    }

    /// <summary>
    /// 医生工作量统计
    /// </summary>
    public class EP_WorkloadVM : BaseEmployeePerformanceVM
    {
        /// <summary>
        /// Key and display pairs built as anonymous objects, so a view can bind to KeyValue and
        /// DisplayValue by name; the query itself reads Action, not this list.
        /// </summary>
        private ObservableCollection<object> _showType = new ObservableCollection<object>
                                            {
                                                new { KeyValue = "EP_Workload", DisplayValue = "医生工作量" },
                                                new { KeyValue = "EP_Income", DisplayValue = "医生收入" }
                                            };
        public ObservableCollection<object> ShowType
        {
            get
            {
                return _showType;
            }
            set
            {
                _showType = value;
                RaisePropertyChanged("ShowType");
            }
        }


        public EP_WorkloadVM()
        {
            // This key makes the chart use TotalNumber as each point's value.
            Action = "EP_Workload";
            QueryCommandCallback(null);
        }

        protected override void QueryCommandCallback(Window obj)
        {
            base.QueryCommandCallback(obj);
            BaseChartDataSource = new ObservableCollection<BaseChartDataModel>();
            // Each InfoList row becomes one point: its date string is converted by DateTimeHelper,
            // and its value is TotalNumber for EP_Workload and TotalPrice for any other key.
            foreach (var item in InfoList)
            {
                BaseChartDataModel temp = new BaseChartDataModel()
                {
                    DateTime = DateTimeHelper.ChangeDTStrToDateStr(item.Date)
                };

                // Action is public and settable, so the value is chosen again on every query.
                if (Action == "EP_Workload")
                {
                    temp.Value = item.TotalNumber;
                }
                else
                {
                    temp.Value = item.TotalPrice;
                }

                BaseChartDataSource.Add(temp);
            }

            // The point list is replaced by the helper's result for the whole StartTime–EndTime
            // range.
            BaseChartDataSource = ChartHelper.FillChartDataInPeriod(StartTime, EndTime, BaseChartDataSource);
        }

        class ComboBoxSource
        {
        }
    }

    /// <summary>
    /// 医生收入统计
    /// </summary>
    public class EP_IncomeVM : BaseEmployeePerformanceVM
    {
        public EP_IncomeVM()
        {
            // Same data path as the workload screen, but the point value is always TotalPrice.
            Action = "EP_Income";
            QueryCommandCallback(null);
        }

        protected override void QueryCommandCallback(Window obj)
        {
            base.QueryCommandCallback(obj);
            BaseChartDataSource = new ObservableCollection<BaseChartDataModel>();
            foreach (var item in InfoList)
            {
                BaseChartDataSource.Add(new BaseChartDataModel
                {
                    DateTime = DateTimeHelper.ChangeDTStrToDateStr(item.Date),
                    Value = item.TotalPrice
                });
            }

            // As in the workload screen, the helper reshapes the points over the selected range.
            BaseChartDataSource = ChartHelper.FillChartDataInPeriod(StartTime, EndTime, BaseChartDataSource);
        }
    }
}
