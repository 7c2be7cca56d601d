/*
 * Thin static wrappers over Newtonsoft.Json that convert between JSON text and DataTable or
 * Hashtable values. Each deserializer uses an as-cast, so a result of another type comes back as
 * null instead of throwing. A JSON null also yields null, while malformed text still throws from
 * JsonConvert.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;

namespace OralSystem.Helpers
{
    /// <summary>
    ///     Json相关的帮助类
    /// </summary>
    public class JsonHelper
    {
        public static string ChangeDataTableToJson(DataTable ds)
        {
            return JsonConvert.SerializeObject(ds);
        }

        public static string ChangeHashtableToJson(Hashtable ht)
        {
            return JsonConvert.SerializeObject(ht);
        }

        public static List<Hashtable> ChangeStringToHashtableList(string ss)
        {
            // Expects a JSON array of objects, each becoming one Hashtable in the list.
            return JsonConvert.DeserializeObject(ss, typeof (List<Hashtable>)) as List<Hashtable>;
        }

        /// <summary>
        ///     json字符串转datatable
        /// </summary>
        /// <param name="strjon"></param>
        /// <returns></returns>
        public static DataTable StringToDataTable(string strjon)
        {
            return JsonConvert.DeserializeObject(strjon, typeof(DataTable)) as DataTable;
        }

        public static Hashtable StringToHashtable(string strjon)
        {
            return JsonConvert.DeserializeObject(strjon, typeof (Hashtable)) as Hashtable;
        }
    }

}
