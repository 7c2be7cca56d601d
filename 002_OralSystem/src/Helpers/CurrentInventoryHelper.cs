/*
 * Loads the current stock of goods from the server; each row holds a count, the goods'
 * configuration, and entry, outbound, real-count and check-time values. GetDataListFromDB checks
 * the user's authority first, then builds RequestHelper's shared parameter list, sends it and
 * parses the reply. When the reply's "a" entry is "1", its "b" entry is read as a table and yields
 * one CurrentInventoryModel per row; otherwise "b" goes to AppPromptHelper.ServerResponseHandler.
 */
using System;
using OralSystem.Models;
using System.Collections.ObjectModel;
using System.Collections;
using System.Windows;

namespace OralSystem.Helpers
{
    class CurrentInventoryHelper
    {
        #region 获取当前库存的数据源
        /// <summary>
        /// 从数据库获取当前库存的数据源,包括物品的入库和消耗信息:结合当前的追踪数量
        /// </summary>
        /// <param name="goodsName"></param>
        /// <returns></returns>
        public static ObservableCollection<CurrentInventoryModel> GetDataListFromDB(string goodsName = null, string goodsType = null, DateTime? periodOfValidate = null, bool EnableZero = false)
        {

            var DataList = new ObservableCollection<CurrentInventoryModel>();
            // Without the authority, no request is sent and an empty collection is returned.
            if (!AuthorityHelper.ValidateAuthority("查看当前库存信息", "权限不足，请联系管理员！"))
            {
                return DataList;
            }

            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // A quantity filter of "0" is added only when EnableZero is true; otherwise the
                // parameter is absent.
                if (EnableZero)
                {
                    RequestHelper.AddParamToList("数量", "0");
                }
                if (periodOfValidate.HasValue)
                {
                    RequestHelper.AddParamToList("有效期", periodOfValidate.Value.ToString("yyyy-MM-dd"));
                }

                // The name and type are added even when null, and the name is first passed through
                // ChangeWordEncodeHelper.GetFirstPY.
                RequestHelper.AddParamToList("物品名称", ChangeWordEncodeHelper.GetFirstPY(goodsName));
                RequestHelper.AddParamToList("类型", goodsType);

                var strRequest = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "CurrentInventory/GetInfosDT");
                var strRequestResult = RequestHelper.StringToHashtable(strRequest);
                if (strRequestResult["a"].ToString() == "1")
                {
                    var t = RequestHelper.StringToDataTable(strRequestResult["b"].ToString());
                    for (int i = 0; i < t.Rows.Count; i++)
                    {
                        var temModel = new CurrentInventoryModel();
                        // Convert.ToInt32 throws on an empty or non-integer count, which ends the
                        // loop in the outer catch; the rows added before it are still returned.
                        temModel.Count = Convert.ToInt32(t.Rows[i]["当前库存"].ToString());

                        temModel.Goods = new GoodsConfigModel()
                        {
                            ModelID = Convert.ToDouble(t.Rows[i]["物品ID"].ToString()),
                            ModelType = t.Rows[i]["类型"].ToString(),
                            ModelName = t.Rows[i]["名称"].ToString(),
                            Specifications = t.Rows[i]["规格"].ToString(),
                            ModelUnit = t.Rows[i]["单位"].ToString(),
                            ModelPrice = Convert.ToDouble(t.Rows[i]["价格"].ToString()),
                            AlertCount = Convert.ToInt32(t.Rows[i]["最低报警数量"].ToString()),
                            PeriodOfValidity = DateTimeHelper.ChangeStrToDT(t.Rows[i]["有效期"].ToString()),
                            Batch = t.Rows[i]["批次"].ToString(),
                        };

                        // Keys are the table's column names and values are the model's property
                        // names. SetModelValue turns an empty cell into 0 for int or double
                        // properties, and it logs a value it can't convert instead of throwing.
                        var tems1 = new Hashtable()
                        {
                            {"入库数量","EntryCount"},
                            {"出库数量","OutCount"},
                            {"RealCount","RealCount"},
                            {"UpdateTime","CheckTime"},
                        };
                        foreach (DictionaryEntry d in tems1)
                        {
                            var itemValue = t.Rows[i][d.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(d.Value.ToString(), itemValue, temModel);
                        }

                        // This is cleared only after every value is filled, so a freshly loaded
                        // row starts out as unchanged.
                        temModel.IsChanged = false;
                        DataList.Add(temModel);
                    }

                }
                else
                {
                    AppPromptHelper.ServerResponseHandler(strRequestResult["b"].ToString());
                }

            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取信息失败", ex);
            }
            return DataList;
        }

        #endregion

    }
}
