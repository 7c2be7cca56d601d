/*
 * Sends one stock-count result to the server (goods id, batch and counted quantity) and returns
 * true only when the reply's "a" is "1"; exceptions are logged and give false.
 */
using OralSystem.Models;
using so;
using System;
using System.Collections;

namespace OralSystem.Helpers
{
    class WareHouseCheckHelper
    {
        public static bool InsertOrUpdate(CurrentInventoryModel data)
        {
            try
            {
                // A row with no goods, or with a goods id of 0, is rejected before any request is
                // built.
                if (data.Goods == null || data.Goods.ModelID==0)
                {
                    return false;
                }

                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("GoodsID", data.Goods.ModelID.ToString());
                RequestHelper.AddParamToList("Batch", data.Goods.Batch);
                RequestHelper.AddParamToList("RealCount", data.RealCount.ToString());

                string json = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "WarehouseCheck/InsertOrUpdate");
                Hashtable hashtable_re = JsonHelper.StringToHashtable(json);
                if (hashtable_re["a"].ToString() == "1")
                {
                    return true;
                }
                return false;
            }
            catch (Exception ye)
            {
                LogHelper.CreateLog("向数据库插入记录失败", ye);
                return false;
            }
        }
    }
}
