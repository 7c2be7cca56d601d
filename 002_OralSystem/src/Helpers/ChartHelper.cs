/*
 * Builds a chart series with one point per calendar day of a period, then fills in values from the
 * source points whose date string matches a day.
 */
using OralSystem.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace OralSystem.Helpers
{
    public class ChartHelper
    {
        public static ObservableCollection<BaseChartDataModel> FillChartDataInPeriod(Nullable<DateTime> startTime, 
            Nullable<DateTime> endTime , ObservableCollection<BaseChartDataModel> sourceList)
        {
            ObservableCollection<BaseChartDataModel> ret = new ObservableCollection<BaseChartDataModel>();
            try
            {
                // A three-day period gives three points keyed as yyyy-MM-dd strings; if either
                // time is null there are no points at all.
                List<String> dtList = DateTimeHelper.GetDTListFromPeriod(startTime, endTime);
                foreach (String dt in dtList)
                {
                    ret.Add(new BaseChartDataModel() { DateTime = dt });
                }

                // Source points whose DateTime matches no day are dropped, days without a match
                // keep the default Value, and a later duplicate overwrites an earlier one.
                foreach (BaseChartDataModel item in sourceList)
                {
                    foreach (BaseChartDataModel fromRet in ret.Where(p => p.DateTime == item.DateTime))
                    {
                        fromRet.Value = item.Value;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, for example a null sourceList, returns the days built so far.
                return ret;
            }

            return ret; 
        }
    }
}
