/*
 * Reads configuration rows from the remote service, namely one stored value and the settings
 * behind the update check, and reports the running program's version. Each request resets the
 * shared RequestHelper parameter list, adds the token, and treats a reply whose 'a' field is "1"
 * as success with a table in 'b'. Failures are logged and leave the defaults: an empty string, or
 * true for the update check.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Reflection;

namespace OralSystem.Helpers
{
    public class SoyaConfigHelper
    {
        public static String GetQQ()
        {
            String ret = String.Empty;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                String reply = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "SoyaConfig/GetQQ");
                Hashtable result = RequestHelper.StringToHashtable(reply);
                if (result["a"].ToString() == "1")
                {
                    DataTable dt = RequestHelper.StringToDataTable(result["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Only the first row's Value is returned; an empty table leaves the empty
                        // string.
                        ret = dt.Rows[0]["Value"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取soya失败", ex);
            }

            return ret;
        }

        public static bool CheckUpdateMandatory()
        {
            // Starts true and stays true when the request fails or the reply is not a success.
            bool mandatory = true;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                String ret = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "SoyaConfig/GetConfigInfo");
                Hashtable result = RequestHelper.StringToHashtable(ret);
                if (result["a"].ToString() == "1")
                {
                    String mandatoryStr = string.Empty;
                    String mandatoryVersionStr = string.Empty;

                    DataTable dt = RequestHelper.StringToDataTable(result["b"].ToString());
                    // When several rows share a Type the last one wins; a Type that never appears
                    // leaves its string empty.
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr["Type"].ToString() == "强制更新")
                        {
                            mandatoryStr = dr["Value"].ToString();
                        }

                        if (dr["Type"].ToString() == "强制更新最低版本")
                        {
                            mandatoryVersionStr = dr["Value"].ToString();
                        }
                    }

                    mandatory = ExecuteCheckUpdateMandatory(mandatoryStr, mandatoryVersionStr);
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取soya失败", ex);
            }

            return mandatory;
        }

        private static bool ExecuteCheckUpdateMandatory(object p1, object p2)
        {
            bool mandatory = true;
            // false results only when the 强制更新 value is exactly "1" and the running version is
            // below the stored minimum: with "1" and minimum 2.0, version 1.5 gives false, while
            // version 2.0 or a flag of "0" gives true.
            if (p1 != null && p1.ToString() == "1" && p2 != null && IsLowwerThanMandatoryVision(p2.ToString()))
            {
                mandatory = false;
            }

            return mandatory;
        }

        private static Boolean IsLowwerThanMandatoryVision(String vision)
        {
            Boolean res = false;

            try
            {
                if (!String.IsNullOrEmpty(vision))
                {
                    // The running version comes from the entry assembly's product version; an
                    // empty string or a value Version cannot parse makes the result false through
                    // the catch.
                    Version curVersion = new Version(FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).ProductVersion);
                    Version otherVersion = new Version(vision);
                    if (curVersion < otherVersion)
                    {
                        res = true;
                    }
                }
            }
            catch (Exception e)
            {
            }

            return res;
        }

        public static string GetCurrentVersionStr()
        {
            string str = "未知";
            // Here a product version that Version cannot parse throws to the caller, as no catch
            // surrounds it.
            Version curVersion = new Version(FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).ProductVersion);
            if (curVersion != null)
            {
                str = curVersion.ToString();
            }
            return str;
        }
    }
}
