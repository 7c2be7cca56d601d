using System.Web;
using Newtonsoft.Json;
using System.Collections;
using System.Web.Script.Serialization;



namespace so
{
    public class 患者等级
    {
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 新增(Hashtable postData)
        {
            return m.post(m.toParam(postData), "患者等级/新增");
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 修改(Hashtable postData)
        {
            return m.post(m.toParam(postData), "患者等级/修改");
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 删除(Hashtable postData)
        {
            return m.post(m.toParam(postData), "患者等级/删除");
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 获取(Hashtable postData)
        {
            return m.post(m.toParam(postData), "患者等级/获取");
        }

        /// <summary>
        /// 下拉
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 下拉(Hashtable postData)
        {
            return m.post(m.toParam(postData), "患者等级/下拉");
        }
    }
}
