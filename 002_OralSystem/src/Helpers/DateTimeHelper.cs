using System;
using System.Collections.Generic;

namespace OralSystem.Helpers
{
    class DateTimeHelper
    {
        /// <summary>
        /// 获取指定时间段内的时间列表
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static List<String> GetDTListFromPeriod(Nullable<DateTime> startTime, Nullable<DateTime> endTime)
        {
            List<String> ret = new List<string>();
            // If either bound is null, the list is empty.
            if (startTime != null && endTime != null)
            {
                // Whole days between the two dates, whatever their times: the 1st at 18:00 to the
                // 3rd at 09:00 gives three entries. An end before the start gives an empty list.
                int days = (endTime.Value.Date - startTime.Value.Date).Days;
                for (int i = 0; i <= days; i++)
                {
                    ret.Add(((DateTime)startTime).AddDays(i).ToString("yyyy-MM-dd"));
                }
            }

            return ret; 
        }

        /// <summary>
        /// 转换字符串为日期，格式为yyyy-MM-dd
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static String ChangeDTStrToDateStr(String dateTime)
        {
            try
            {
                // Parsing uses the current culture. A null string gives DateTime.MinValue, which
                // formats as "0001-01-01".
                DateTime dt = Convert.ToDateTime(dateTime);
                return dt.ToString("yyyy-MM-dd");
            }
            catch (Exception e)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// 转换字符串为时间，格式为HH:mm
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static String ChangeDTStrToTimeStr(String dateTime)
        {
            try
            {
                DateTime dt = Convert.ToDateTime(dateTime);
                return dt.ToString("HH:mm");
            }
            catch (Exception e)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// 判断两个同为"yyyy-MM-dd HH:mm:ss"格式时间日期部分是否是同一天
        /// </summary>
        /// <param name="dateTimeStr"></param>
        /// <param name="dateTimeStr2"></param>
        /// <returns></returns>
        public static Boolean IsSameDate(String dateTimeStr, String dateTimeStr2)
        {
            // Two unparsable strings both give an empty string, so they compare as the same day.
            if (ChangeDTStrToDateStr(dateTimeStr) == ChangeDTStrToDateStr(dateTimeStr2))
            {
                return true;
            }

            return false;
        }

     

        /// <summary>
        /// 获得当前时间，字符串
        /// </summary>
        /// <returns></returns>
        public static String GetNowInString()
        {
            // HH is the 24-hour clock.
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// 转换字符串为日期，格式为yyyy-MM-dd HH:mm:ss
        /// </summary>
        /// <param name="dateStr"></param>
        /// <returns></returns>
        public static DateTime ChangeStrToDT(String dateStr)
        {
            try
            {
                // Null and unparsable input both come back as DateTime.MinValue.
                return Convert.ToDateTime(dateStr);
            }
            catch (Exception e)
            {
                return DateTime.MinValue;
            }
        }
    }
}
