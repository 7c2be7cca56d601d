using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.Odbc;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using System.Collections;




namespace so
{
    /// <summary>
    /// Each method posts the table to "患者信息/&lt;action&gt;" and returns the raw response text. On
    /// failure it returns {"a":"0","b":...} instead. The route text must match the server exactly,
    /// since it is sent percent-encoded.
    /// </summary>
    public class 患者信息
    {
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public static string 新增(Hashtable ht)
        {
            // The keys in ht become form field names exactly as written. Only the values are
            // escaped.
            return m.post(m.toParam(ht), "患者信息/新增");
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public static string 修改(Hashtable ht)
        {
            return m.post(m.toParam(ht), "患者信息/修改");
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public static string 删除(Hashtable ht)
        {
            return m.post(m.toParam(ht), "患者信息/删除");
        }

        /// <summary>
        /// 取值dt
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public static string 获取dt(Hashtable ht)
        {
            return m.post(m.toParam(ht), "患者信息/获取dt");
        }

        /// <summary>
        /// 取值ht
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public static string 获取ht(Hashtable ht)
        {
            return m.post(m.toParam(ht), "患者信息/获取ht");
        }
        /// <summary>
        /// 获取病例编号
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public static string 获取病例编号(Hashtable ht)
        {
            return m.post(m.toParam(ht), "患者信息/获取病例编号");
        }
        /// <summary>
        /// 修改等级
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public static string 修改等级(Hashtable ht)
        {
            return m.post(m.toParam(ht), "患者信息/修改等级");
        }
        /// <summary>
        /// 获取患者姓名
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public static string 获取患者姓名(Hashtable ht)
        {
            return m.post(m.toParam(ht), "患者信息/获取患者姓名");
        }
    }
}
