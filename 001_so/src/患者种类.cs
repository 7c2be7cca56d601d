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
    /// This is a thin wrapper over m.post using route prefix "患者种类/". Results and errors have the
    /// same shape as in 患者信息.
    /// </summary>
    public class 患者种类
    {
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public static string 新增(Hashtable ht)
        {
            return m.post(m.toParam(ht), "患者种类/新增");
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public static string 修改(Hashtable ht)
        {
            return m.post(m.toParam(ht), "患者种类/修改");
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public static string 删除(Hashtable ht)
        {
            return m.post(m.toParam(ht), "患者种类/删除");
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public static string 获取(Hashtable ht)
        {
            return m.post(m.toParam(ht), "患者种类/获取");
        }
    }
}
