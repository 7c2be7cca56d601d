using System.Web;
using Newtonsoft.Json;
using System.Collections;
using System.Web.Script.Serialization;

namespace so
{
    public class 医生信息
    {
        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 登录(Hashtable postData)
        {
            return m.post(m.toParam(postData), "医生信息/登录");
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 新增(Hashtable postData)
        {
            return m.post(m.toParam(postData), "医生信息/新增");
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 修改(Hashtable postData)
        {
            return m.post(m.toParam(postData), "医生信息/修改");
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 删除(Hashtable postData)
        {
            return m.post(m.toParam(postData), "医生信息/删除");
        }

        /// <summary>
        /// 获取医生dt
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 获取医生dt(Hashtable postData)
        {
            return m.post(m.toParam(postData), "医生信息/取值dt");
        }
        /// <summary>
        /// 下拉
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 下拉(Hashtable postData)
        {
            return m.post(m.toParam(postData), "医生信息/下拉");
        }
        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 获取医生ht(Hashtable postData)
        {
            return m.post(m.toParam(postData), "医生信息/取值ht");
        }
    }
}
