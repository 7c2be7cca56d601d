/*
 * Deletes one record by ID through the remote service after the user confirms, returning true only
 * when the service replies with success.
 */
using System;
using System.Collections;

namespace OralSystem.Helpers
{
    public class BaseDBHelper
    {
        /// <summary>
        /// 删除指定的ID数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool Delete(string id, string action)
        {
            // Declining the confirmation returns false without any request being sent.
            if (!AppPromptHelper.PromptWithReturn_delete())
            {
                return false;
            }

            try
            {
                // The parameter list is shared static state on RequestHelper, so it is reset
                // before Token and ID are added.
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("ID", id);
                String ret = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), action);

                Hashtable result = JsonHelper.StringToHashtable(ret);
                // A reply whose 'a' field is "1" means success; any other value, or an exception
                // such as a missing field, gives false.
                if (result["a"].ToString() == "1")
                {
                    return true;
                }
                
                return false;
            }
            catch (Exception e)
            {
                LogHelper.CreateLog("向数据库插入处置记录失败", e);
            }

            return false;
        }
    }
}
