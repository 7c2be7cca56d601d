/*
 * Sends entry records to the server to delete, insert or update them, and loads them back as
 * EntryRecordModel items, optionally grouped by goods name into totals. Every request uses
 * RequestHelper's shared parameter list in the same order: clear it, add the token and the
 * filters, convert it into a hashtable, send it, then read the reply as a hashtable whose "a"
 * entry equals "1" on success. InsertOrUpdate and GetDataListFromDB use the same
 * column-to-property mapping, so a column added to one belongs in both. Errors are logged and
 * become false or an empty or partial collection instead of being thrown.
 */
using System;
using System.Linq;
using OralSystem.Models;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Collections;
using so;
using System.Windows;

namespace OralSystem.Helpers
{
    class EntryRecordHelper
    {
        /// <summary>
        /// The result is true only when the reply's "a" entry is "1"; a refusal, or an exception
        /// (which is logged), gives false.
        /// </summary>
        public static bool Delete(string id)
        {
            // The caller asks the user to confirm first.
            // "0" is the ID of a row inserted only on the client. It is dropped locally and counts
            // as deleted.
            if (id == "0") return true; //插入的数据 虚拟操作

            var success = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("ID", id);
                var strRequest = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "EntryRecord/Delete");
                var strRequestResult = JsonHelper.StringToHashtable(strRequest);
                if (strRequestResult["a"].ToString() == "1")
                {
                    success = true;
                }
                else
                {
                    success = false;
                }


            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("删除失败", ex);
            }
            return success;
        }

        /// <summary>
        /// 删除选中
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static bool DeleteByIDS(List<string> ids)
        {
            // WhereSqlHelper.ChangeListToWhereIn joins the IDs into one string, which is sent as a
            // single IDS parameter, so one request deletes them all.
            var whereIn = WhereSqlHelper.ChangeListToWhereIn(ids);
            // A null result or a bare "(" is taken as nothing to delete, and false comes back
            // without a request.
            if (whereIn == null || whereIn == "(") return false;

            var success = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("IDS", whereIn);
                var strRequest = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "EntryRecord/DeleteAll");
                var strRequestResult = JsonHelper.StringToHashtable(strRequest);
                if (strRequestResult["a"].ToString() == "1")
                {
                    success = true;
                }
                else
                {
                    success = false;
                }

            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("删除失败", ex);
            }
            return success;
        }




        #region 更新
        /// <summary>
        /// 向数据库中插入或更新一条入库记录
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool InsertOrUpdate(EntryRecordModel data)
        {
        
            //客户端请求
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // data.Goods and data.Provider must be set; a null one throws here, and the
                // exception is logged and false is returned.
                RequestHelper.AddParamToList("物品ID", data.Goods.ModelID.ToString());
                RequestHelper.AddParamToList("批次", data.Goods.Batch);
                // The expiry text is sent only when it is non-empty; an empty one leaves the
                // parameter out rather than sending an empty value.
                if (!string.IsNullOrEmpty(data.Goods.PeriodOfValidityStr))
                {
                    RequestHelper.AddParamToList("有效期", data.Goods.PeriodOfValidityStr);
                }
                RequestHelper.AddParamToList("供应商", data.Provider.ID.ToString());

                // Keys are parameter names and values are EntryRecordModel properties, read
                // through ReflectHelper.GetModelValue: a property holding null gives an empty
                // string, and a missing property gives null.
                var tems = new Hashtable() {
                    {"ID","ID"},
                    {"入库单号","RecordCode"},
                    {"入库时间","RegisterTime"},
                    {"数量","Count"},
                    {"总金额","TotalPrice"},
                    {"库管员","Manager"},
                    {"备注","Remark"}
                };

                foreach (DictionaryEntry d in tems)
                {
                    var itemValue = ReflectHelper.GetModelValue(d.Value.ToString(), data);
                    RequestHelper.AddParamToList(d.Key.ToString(), itemValue);
                }

                var strRequest = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "EntryRecord/InsertOrUpdate");
                var strRequestResult = JsonHelper.StringToHashtable(strRequest);
                if (strRequestResult["a"].ToString() == "1")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库插入记录失败", ex);
                return false;
            }
            
        }

        

        #endregion

        #region 获取数据源


        /// <summary>
        /// 从数据库获取数据源
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<EntryRecordModel> GetDataListFromDB()
        {
            // Every filter is null and EnableZero is false.
            return GetDataListFromDB(null, null, null, null, null);
        }
        public static ObservableCollection<EntryRecordModel> GetDataListFromDB(DateTime? startTime, DateTime? endTime, string goodsName, string enrtyEncode, string providerName)
        {
            // The goods type and expiry filters are left null, and EnableZero is false.
            return GetDataListFromDB(startTime, endTime, goodsName, enrtyEncode, providerName,null,null,false);
        }

        /// <summary>
        /// 按条件从数据库获取数据源
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="goodsName">支持模糊查询</param>
        /// <param name="enrtyEncode"></param>
        /// <param name="providerName"></param>
        /// <returns></returns>
        public static ObservableCollection<EntryRecordModel> GetDataListFromDB(DateTime? startTime, DateTime? endTime, string goodsName, string enrtyEncode, string providerName,string goodsType,DateTime? periodOfValidate,bool EnableZero)
        {

            var DataList = new ObservableCollection<EntryRecordModel>();

            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // EnableZero adds a quantity filter of "0"; when it is false, no quantity
                // parameter is sent.
                if (EnableZero)
                {
                    RequestHelper.AddParamToList("数量", "0");
                }
                if(startTime.HasValue)
                {
                    RequestHelper.AddParamToList("起始日期", startTime.Value.ToString("yyyy-MM-dd"));
                }
                if (endTime.HasValue)
                {
                    // As with the start date only the day is sent, but the end goes one day later:
                    // day D becomes D + 1.
                    RequestHelper.AddParamToList("终止日期", (endTime.Value.AddDays(1)).ToString("yyyy-MM-dd"));
                }
                if (periodOfValidate.HasValue)
                {
                    RequestHelper.AddParamToList("有效期", periodOfValidate.Value.ToString("yyyy-MM-dd"));

                }

                // These four are added even when null, in which case a null value ends up under
                // the key in the request hashtable.
                RequestHelper.AddParamToList("物品名称", goodsName);
                RequestHelper.AddParamToList("入库单号", enrtyEncode);
                RequestHelper.AddParamToList("供应商名称", providerName);
                RequestHelper.AddParamToList("类型", goodsType);

                // The reply's "b" entry is read as a table only when "a" is "1"; any other reply
                // hands "b" to AppPromptHelper.ServerResponseHandler, and an empty collection is
                // returned.
                var strRequest = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "EntryRecord/GetInfosDT");
                var strRequestResult = RequestHelper.StringToHashtable(strRequest);
                if (strRequestResult["a"].ToString() == "1")
                {
                    var t = RequestHelper.StringToDataTable(strRequestResult["b"].ToString());
                    for (int i = 0; i < t.Rows.Count; i++)
                    {
                        var temModel = new EntryRecordModel();
                        temModel.Goods = new GoodsConfigModel()
                        {
                            ModelID = Convert.ToDouble(t.Rows[i]["物品ID"].ToString()),
                            ModelType = t.Rows[i]["类型"].ToString(),
                            ModelName = t.Rows[i]["物品名称"].ToString(),
                            Specifications = t.Rows[i]["规格"].ToString(),
                            ModelUnit = t.Rows[i]["单位"].ToString(),
                            ModelPrice = Convert.ToDouble(t.Rows[i]["价格"].ToString()),
                            AlertCount = Convert.ToInt32(t.Rows[i]["最低报警数量"].ToString()),
                            PeriodOfValidityStr = t.Rows[i]["有效期"].ToString(),
                            PeriodOfValidity = DateTimeHelper.ChangeStrToDT(t.Rows[i]["有效期"].ToString()),
                            Batch = t.Rows[i]["批次"].ToString(),
                        };

                        // The provider ID is read from the same column key that InsertOrUpdate
                        // uses to send it, and an empty cell there throws as well.
                        temModel.Provider = new ProviderModel()
                        {
                            ID = Convert.ToDouble(t.Rows[i]["供应商"].ToString()),
                            Name = t.Rows[i]["供应商名称"].ToString(),
                            Linkman = t.Rows[i]["联系人"].ToString(),
                            Phone = t.Rows[i]["联系方式"].ToString()
                        };

                        // This must match the mapping in InsertOrUpdate. SetModelValue writes each
                        // cell into the named property and turns an empty cell into 0 for int or
                        // double properties.
                        var tems1 = new Hashtable()
                        {
                            {"ID","ID"},
                            {"入库单号","RecordCode"},
                            {"入库时间","RegisterTime"},
                            {"数量","Count"},
                            {"总金额","TotalPrice"},
                            {"库管员","Manager"},
                            {"备注","Remark"}
                        };
                        foreach (DictionaryEntry d in tems1)
                        {
                            var itemValue = t.Rows[i][d.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(d.Value.ToString(), itemValue, temModel);
                        }

                        // Set last, so the loaded record is reported as unchanged.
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
        /// <summary>
        /// 从数据库综合统计数据源
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static ObservableCollection<BaseStatisticsModel> StatisticsData_db(DateTime? startTime, DateTime? endTime, string goodsName, string enrtyEncode, string providerName)
        {
            var DataList = new ObservableCollection<BaseStatisticsModel>();
            return DataList;
        }

        /// <summary>
        /// 统计数据源
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static ObservableCollection<BaseStatisticsModel> StatisticsData_local_BaseStatistics(DateTime? startTime, DateTime? endTime,string goodsName, string enrtyEncode, string providerName)
        {
            var DataList = new ObservableCollection<BaseStatisticsModel>();
            try
            {
                // This uses the five-filter overload, so the type, expiry and zero-quantity
                // filters are off. A failed load already comes back empty from GetDataListFromDB.
                var StatisticsRecord = GetDataListFromDB(startTime, endTime, goodsName, enrtyEncode, providerName);
                // Groups keep the order in which each goods name first appears. Records with the
                // same name but different batches or providers fall into one group.
                var t = StatisticsRecord.GroupBy(d => d.Goods.ModelName);
                BaseStatisticsModel temModel;
                foreach (var d in t)
                {
                    // For example, two records for the same goods with counts 3 and 5 and totals
                    // 30 and 50 give one entry with Count 8 and TotalPrice 80.
                    temModel = new BaseStatisticsModel()
                    {
                        Name = d.Key,
                        Count = d.Sum(p => p.Count),
                        TotalPrice = d.Sum(p => p.TotalPrice)
                    };
                    DataList.Add(temModel);
                }


            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("统计库房数据出错失败", ex);
            }
            return DataList;
        }

        /// <summary>
        /// 统计数据源
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static ObservableCollection<EntryRecordModel> StatisticsData_local_EntryRecordModel(DateTime? startTime, DateTime? endTime, string goodsName, string enrtyEncode, string providerName)
        {
            // Same as the full overload, with the type, expiry and zero-quantity filters off.
            return StatisticsData_local_EntryRecordModel (startTime,endTime,goodsName,enrtyEncode,providerName,null,null,false);
        }

        public static ObservableCollection<EntryRecordModel> StatisticsData_local_EntryRecordModel(DateTime? startTime, DateTime? endTime, string goodsName, string enrtyEncode, string providerName,string goodsType,DateTime? periodOfValidate,bool EnableZero)
        {
            var DataList = new ObservableCollection<EntryRecordModel>();
            try
            {
                //得到原始数据
                var StatisticsRecord = GetDataListFromDB(startTime, endTime, goodsName, enrtyEncode, providerName,goodsType,periodOfValidate,EnableZero);

                //将数据分类
                var t = StatisticsRecord.GroupBy(d => d.Goods.ModelName);
                EntryRecordModel temModel;
                foreach (var d in t)
                {
                    // The first record of each group is reused, not copied, and its Count and
                    // TotalPrice are overwritten with the group's sums. Its ID, record code,
                    // provider, batch and other fields stay those of that first record only. The
                    // source list is fetched fresh here, so no other collection sees the change.
                    temModel = d.First();
                    temModel.Count = d.Sum(p => p.Count);
                    temModel.TotalPrice = d.Sum(p => p.TotalPrice);

                    DataList.Add(temModel);
                }


            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("统计库房数据出错失败", ex);
            }
            return DataList;
        }
        #endregion
    }
}
