/*
 * Turns a list of strings into a quoted, comma-separated SQL IN list such as ('1','2','333').
 */
using System.Collections.Generic;

namespace OralSystem.Helpers
{
    public class WhereSqlHelper
    {
        /// <summary>
        /// 将list转换为sql中的in
        /// ('1','2','333')
        /// </summary>
        /// <param name="listStr"></param>
        /// <returns></returns>
        public static string ChangeListToWhereIn(List<string> listStr)
        {
            string whereStr = null; 
            // Null or empty input returns null rather than (), so callers must handle that case.
            if (listStr == null || listStr.Count == 0)
            {
                return null; 
            }

            whereStr = "(";
            for (int i = 0; i < listStr.Count; i++)
            {
                // Single quotes are doubled and a null item becomes empty: a, O'Neil and null give
                // ('a','O''Neil','').
                string value = (listStr[i] ?? string.Empty).Replace("'", "''");
                if (i != listStr.Count - 1)
                {
                    whereStr += string.Format("'{0}',", value);
                }
                else
                {
                    whereStr += string.Format("'{0}')", value); 
                }
            }

            return whereStr;
        }
    }
}
