using System.Web;
using Newtonsoft.Json;
using System.Collections;
using System.Web.Script.Serialization;

namespace so
{
    public class 药品库存信息
    {
        /// <summary>
        /// 获取dt
        /// </summary>
        /// <param name="postdate"></param>
        /// <returns></returns>
        public static string 获取dt(Hashtable postdate)
        {
            return m.post(m.toParam(postdate), "药品库存信息/取值dt");
        }
    }
}
