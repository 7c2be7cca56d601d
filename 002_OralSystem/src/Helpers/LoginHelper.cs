/*
 * Sends login and logout requests: login returns the server's user data as a Hashtable, and logout
 * uses the Token held in RequestHelper.
 */
using OralSystem.Models;
using so;
using System.Collections;
using System.Windows;
namespace OralSystem.Helpers
{
    class LoginHelper
    {
        /// <summary>
        /// The password is hashed with MD5 before sending, and the same hash is reused for the
        /// forced login. Status "1" returns the parsed "b" payload. Status "2" means the account is
        /// already logged in, and the user is asked whether to force a login through
        /// MandatoryLogin. Declining returns a Hashtable with only a "result" entry, and every
        /// other outcome, including a failed forced login, returns null. Exceptions are not caught
        /// here.
        /// </summary>
        public static Hashtable Login(string account, string password)
        {
            password = EncryptedHelper.GetMD5(password);
            RequestHelper.InitParamList();
            RequestHelper.AddParamToList("账号", account);
            RequestHelper.AddParamToList("密码", password);
            string req = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Login/Login");
            Hashtable reqBackState = JsonHelper.StringToHashtable(req);
            if (reqBackState["a"].ToString() == "1")
            {
                return JsonHelper.StringToHashtable(reqBackState["b"].ToString());
            }
            else if (reqBackState["a"].ToString() == "2")
            {
                if (AppPromptHelper.PromptWithReturn("该账户已登录，是否继续登录？"))
                {

                    RequestHelper.InitParamList();
                    RequestHelper.AddParamToList("账号", account);
                    RequestHelper.AddParamToList("密码", password);
                    req = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Login/MandatoryLogin");
                    reqBackState = JsonHelper.StringToHashtable(req);
                    if (reqBackState["a"].ToString() == "1")
                    {
                        return JsonHelper.StringToHashtable(reqBackState["b"].ToString());
                    }
                }
                else
                {
                    return new Hashtable() {
                        { "result","用户已登录"}
                    };
                }
            }
            return null;
        }

        public static bool Exit()
        {
            // With no token there is nothing to end on the server, so false is returned without a
            // request; otherwise the result is true only on status "1".
            if (!string.IsNullOrEmpty(RequestHelper.Token))
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                string req = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Login/Exit");
                Hashtable reqBackState = JsonHelper.StringToHashtable(req);
                if (reqBackState["a"].ToString() == "1")
                {
                    return true;
                }
            }
            return false;
        }
    }
}
