using System.Web;
using Newtonsoft.Json;
using System.Collections;
using System.Web.Script.Serialization;

namespace so
{
    public class 处置类型
    {
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="postdate"></param>
        /// <returns></returns>
        public static string 新增(Hashtable postdate)
        {
            return m.post(m.toParam(postdate), "处置类型/新增");
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="postdate"></param>
        /// <returns></returns>
        public static string 修改(Hashtable postdate)
        {
            return m.post(m.toParam(postdate), "处置类型/修改");
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="postdate"></param>
        /// <returns></returns>
        public static string 删除(Hashtable postdate)
        {
            return m.post(m.toParam(postdate), "处置类型/删除");
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="postdate"></param>
        /// <returns></returns>
        public static string 获取(Hashtable postdate)
        {
            return m.post(m.toParam(postdate), "处置类型/获取");
        }
        /// <summary>
        /// 获取str
        /// </summary>
        /// <param name="postdate"></param>
        /// <returns></returns>
        public static string 获取str(Hashtable postdate)
        {
            return m.post(m.toParam(postdate), "处置类型/获取str");
        }
    }
}
