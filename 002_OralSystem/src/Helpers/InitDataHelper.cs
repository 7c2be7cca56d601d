/*
 * Asks the server to set up configuration data for one hospital through the
 * InitData/InitdataConfig_specific route, sending only the hospital ID and no token.
 */
#region

using System;

#endregion

namespace OralSystem.Helpers
{
    internal class InitDataHelper
    {
        public static bool InitdataConfig_specific(string hospitalID)
        {
            var bResult = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("HospitalID", hospitalID);
                var res = so.ReqAndResHelper.Request(
                    RequestHelper.ChangeParamListToHashtable(), "InitData/InitdataConfig_specific");
                var res_data = JsonHelper.StringToHashtable(res);
                // Returns true only when the reply's "a" is "1". Any exception is logged and gives
                // false.
                if (res_data["a"].ToString() == "1")
                {
                    bResult = true;
                }
            }
            catch (Exception ex)
            {
                bResult = false;
                LogHelper.CreateLog("初始化系统数据出错", ex);
            }
            return bResult;
        }
    }
}
