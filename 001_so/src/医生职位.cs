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
        /// <param name="postdate"></param>
        /// <returns></returns>
        public static string 新增(Hashtable postdate)
        {
            return m.post(m.toParam(postdate), "医生职务/新增");
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="postdate"></param>
        /// <returns></returns>
        public static string 修改(Hashtable postdate)
        {
            return m.post(m.toParam(postdate), "医生职务/修改");
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="postdate"></param>
        /// <returns></returns>
        public static string 删除(Hashtable postdate)
        {
            return m.post(m.toParam(postdate), "医生职务/删除");
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="postdate"></param>
        /// <returns></returns>
        public static string 获取(Hashtable postdate)
        {
            return m.post(m.toParam(postdate), "医生职务/获取");
        }
        /// <summary>
        /// 下拉
        /// </summary>
        /// <param name="postdate"></param>
        /// <returns></returns>
        public static string 下拉(Hashtable postdate)
        {
            return m.post(m.toParam(postdate), "医生职务/下拉");
        }
    }
}
