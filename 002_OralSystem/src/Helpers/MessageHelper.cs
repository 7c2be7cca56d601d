/*
 * Requests an SMS verification code for a phone number and returns the code from the reply,
 * sending no token.
 */
#region

using System;

#endregion

namespace OralSystem.Helpers
{
    internal class MessageHelper
    {
        /// <summary>
        /// 获取短信验证码
        /// </summary>
        /// <param name="phone"></param>
        /// <param name="action">Action:notPassword(注册，忘记密码),register()</param>
        /// <returns>验证码，失败时为"false"</returns>
        public static string GetValidateNumber(string phone, string action = "notPassword")
        {
            var res = "false";
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Phone", phone);
                RequestHelper.AddParamToList("Action", action);
                var result = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Message/GetValidateNumber");
                var res_data = JsonHelper.StringToHashtable(result);
                // Only a reply with "a" equal to "1" replaces the "false" default with "b".
                // Callers must compare against the string "false", which is also returned after an
                // exception.
                if (res_data["a"].ToString() == "1")
                {
                    res = res_data["b"].ToString();
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("删除失败", ex);
            }
            return res;
        }
    }
}
