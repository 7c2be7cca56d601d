using System.Web;
using Newtonsoft.Json;
using System.Collections;
using System.Web.Script.Serialization;

namespace so
{
    public class 药品信息
    {
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 新增(Hashtable postData)
        {
            return m.post(m.toParam(postData), "药品信息/新增");
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 修改(Hashtable postData)
        {
            return m.post(m.toParam(postData), "药品信息/修改");
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 删除(Hashtable postData)
        {
            return m.post(m.toParam(postData), "药品信息/删除");
        }

        /// <summary>
        /// 取值dt
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 获取dt(Hashtable postData)
        {
            return m.post(m.toParam(postData), "药品信息/取值dt");
        }

        /// <summary>
        /// 取值ht
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 获取ht(Hashtable postData)
        {
            return m.post(m.toParam(postData), "药品信息/取值ht");
        }
    }
}
