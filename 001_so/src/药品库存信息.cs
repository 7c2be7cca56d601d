/*
 * 获取dt posts the Hashtable to the "药品库存信息/取值dt" route through m.toParam and m.post, returning the
 * response text or m.post's error JSON.
 */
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
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 获取dt(Hashtable postData)
        {
            return m.post(m.toParam(postData), "药品库存信息/取值dt");
        }
    }
}
