/*
 * Repeats ReqAndResHelper.Request, but takes a body that is already built; toParam builds that
 * body from a Hashtable. The entity classes call m.post(m.toParam(ht), route), so every call
 * shares ReqAndResHelper.Http and its escaping rule. Errors come back as the same
 * {"a":"0","b":message} JSON, never as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using System.Net;
using System.IO;
using System.Text;
using System.Collections;
using System.Web.Script.Serialization;

namespace so
{
    public static class m
    {
        /// <summary>
        /// postData is sent unchanged as ASCII, so any non-ASCII character must already be
        /// percent-encoded, as toParam does; otherwise ASCIIEncoding replaces it with "?".
        /// </summary>
        public static string post(string postData, string postUrl)
        {
            //拼接url参数
            postUrl = ReqAndResHelper.Http + HttpUtility.UrlPathEncode(postUrl);
            HttpWebRequest webReq;
            HttpWebResponse rsp = null;
            //创建一个ASCII编码的实例
            ASCIIEncoding asciiEncoding = new ASCIIEncoding();
            webReq = (HttpWebRequest)WebRequest.Create(postUrl);
            //**************** 配置连接web服务器的信息 ***************
            //编码post数据
            byte[] postBytes = asciiEncoding.GetBytes(postData);
            //声明浏览器代理
            webReq.UserAgent = "Mozilla/4.0";
            //设置使用的HTTP方法
            webReq.Method = "POST";
            //生成存容器Cookies 
            webReq.CookieContainer = new CookieContainer();
            //取得POST数据的字长
            webReq.ContentLength = postBytes.Length;
            //声明post表单类型
            webReq.ContentType = "application/x-www-form-urlencoded";
            //声明一个keep-alive长连接
            webReq.KeepAlive = true;
            // This 3000 ms limit covers both GetRequestStream and GetResponse; a slow server ends
            // in the WebException branch and returns "网络异常".
            webReq.Timeout = 3000;
            //取得请求流
            try
            {
                using (Stream reqStream = webReq.GetRequestStream())
                {
                    reqStream.Write(postBytes, 0, postBytes.Length);
                }
                //**************** 获取响应 ******************** 
                using (rsp = (HttpWebResponse)webReq.GetResponse())
                {
                    //处理服务端的响应信息
                    using (StreamReader sr = new StreamReader(rsp.GetResponseStream(), Encoding.UTF8))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }
            catch (WebException ex)
            {
                ex.Response?.Close();
                return JsonConvert.SerializeObject(new Dictionary<string, string> { { "a", "0" }, { "b", "网络异常" } });
            }
            catch (Exception ex)
            {
                // Other failures, such as a malformed URI, return the exception message in the
                // same JSON shape.
                return JsonConvert.SerializeObject(new Dictionary<string, string> { { "a", "0" }, { "b", ex.Message } });
            }
        }

        /// <summary>
        /// toparam
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string toParam(Hashtable postData)
        {
            // This matches ReqAndResHelper.ChangeToRequestParam: each pair gets a leading "&",
            // values are escaped, keys are left raw, and UrlPathEncode runs last.
            string param = "";
            foreach (DictionaryEntry de in postData)
            {
                param += "&" + de.Key + "=" + ReqAndResHelper.EscapeValue(de.Value);
            }
            return HttpUtility.UrlPathEncode(param);
        }
    }
}
