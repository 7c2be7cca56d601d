using System.Web;
using Newtonsoft.Json;
using System.Collections;
using System.Web.Script.Serialization;

namespace so
{
    public class 医生职位
    {
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 新增(Hashtable postData)
        {
            return m.post(m.toParam(postData), "医生职务/新增");
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 修改(Hashtable postData)
        {
            return m.post(m.toParam(postData), "医生职务/修改");
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 删除(Hashtable postData)
        {
            return m.post(m.toParam(postData), "医生职务/删除");
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 获取(Hashtable postData)
        {
            return m.post(m.toParam(postData), "医生职务/获取");
        }
        /// <summary>
        /// 下拉
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 下拉(Hashtable postData)
        {
            return m.post(m.toParam(postData), "医生职务/下拉");
        }
    }
}
