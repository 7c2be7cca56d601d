/*
 * Posts a Hashtable of fields to the "患者与处置记录/新增" route through m.toParam and m.post, returning
 * the raw response text or the error JSON.
 */
using System.Web;
using Newtonsoft.Json;
using System.Collections;
using System.Web.Script.Serialization;


namespace so
{
    public class 患者与处置记录
    {
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string 新增(Hashtable postData)
        {
            return m.post(m.toParam(postData), "患者与处置记录/新增");
        }
    }
}
