/*
 * Registers a new account on the server after checking that the account name is free.
 * InsertAccount calls IsAccountExist and proceeds only when that returns false. It then sends the
 * account, the password run through EncryptedHelper.GetMD5, and the name to
 * Register/InsertAccount, and returns the string the server puts in "b". Neither call sends a
 * Token.
 */
using OralSystem.Models;
using System;

namespace OralSystem.Helpers
{
    /// <summary>
    ///     注册帐号Helper类
    /// </summary>
    internal class RegisterHelper
    {
        /// <summary>
        /// 检验帐号是否已经存在
        /// </summary>
        /// <param name="account"></param>
        /// <returns></returns>
        public static bool IsAccountExist(string account)
        {
            // Starts as true so that an exception makes the account count as existing, which in
            // turn stops InsertAccount from registering. A reply with "a" equal to "1" means the
            // account exists.
            bool isExist = true;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Account", account);
                string jsonResult = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Register/IsAccountExist");
                System.Collections.Hashtable hashtable = JsonHelper.StringToHashtable(jsonResult);
                if (hashtable["a"].ToString() == "1")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception err)
            {
                LogHelper.CreateLog("验证账号出错", err);
            }
            return isExist;
        }

        /// <summary>
        /// 插入数据，新注册账号！返回注册生成的诊所编号！
        /// </summary>
        /// <param name="account"></param>
        /// <param name="password"></param>
        /// <param name="name"></param>
        public static string InsertAccount(string account, string password, string name)
        {
            // Stays empty unless the server accepts the registration. An existing account (after
            // the 账号已注册！ prompt), a refusal and an exception all return string.Empty. A refusal
            // shows no message.
            string hospital = string.Empty;
            if (!IsAccountExist(account))
            {
                try
                {
                    RequestHelper.InitParamList();
                    RequestHelper.AddParamToList("Account", account);
                    // Only the hashed value is sent, because the password parameter is overwritten
                    // before it is added.
                    password = EncryptedHelper.GetMD5(password);
                    RequestHelper.AddParamToList("PassWord", password);
                    RequestHelper.AddParamToList("Name", name);
                    string jsonResult = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Register/InsertAccount");
                    System.Collections.Hashtable table = JsonHelper.StringToHashtable(jsonResult);
                    if (table["a"].ToString() == "1")
                    {
                        return table["b"].ToString();
                    }

                }
                catch (Exception err)
                {
                    LogHelper.CreateLog("插入账号出错", err);
                }
            }
            else
            {
                AppPromptHelper.Prompt("账号已注册！");
            }
            return hospital;
        }
    }
}
