/*
 * Handles goods issue records on the server: deleting one or many, inserting or updating one,
 * loading a filtered list, and merging that list into per-goods totals. Each call fills
 * RequestHelper's parameter list in a fixed order (init, token, fields), sends it to an OutRecord
 * route with ReqAndResHelper.Request, and treats a reply whose "a" is "1" as success. Record
 * fields travel through a column-to-property map that ReflectHelper reads and writes, while the
 * nested goods fields are sent or built by hand. Failures are logged and turned into false, or
 * into an empty or partial list, rather than thrown.
 */
using OralSystem.Models;
using so;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace OralSystem.Helpers
{
    class OutRecordHelper
    {
        /// <summary>
        /// The caller asks the user to confirm first.
        /// </summary>
        public static bool Delete(string id)
        {

            // An id of "0" returns true with no request, so such a record counts as deleted
            // without the server being asked.
            if (id == "0")
            {
                return true;
            }

            bool reall_re = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("ID", id);
                string json_re = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "OutRecord/Delete");
                Hashtable hashtable_re = JsonHelper.StringToHashtable(json_re);
                // When the server refuses, the result is false and no message is shown, unlike the
                // load method.
                if (hashtable_re["a"].ToString() == "1")
                {
                    reall_re = true;
                }
                else
                {
                    reall_re = false;
                }
            }
            catch (Exception ye)
            {
                LogHelper.CreateLog("删除失败", ye);
            }
            return reall_re;
        }

        public static bool DeleteByIDS(List<string> ids)
        {
            // WhereSqlHelper turns the list into where-in text, which is sent as a single "IDS"
            // parameter to the bulk delete route.
            string ids_2 = WhereSqlHelper.ChangeListToWhereIn(ids);

            // A null result or a bare "(" is rejected before any request is made, and the method
            // returns false.
            if (ids_2 == null || ids_2 == "(")
            {
                return false;
            }

            bool reall_re = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("IDS", ids_2);
                string json_re = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "OutRecord/DeleteAll");
                Hashtable hashtable_re = JsonHelper.StringToHashtable(json_re);
                if (hashtable_re["a"].ToString() == "1")
                {
                    reall_re = true;
                }
                else
                {
                    reall_re = false;
                }
            }
            catch (Exception ye)
            {
                LogHelper.CreateLog("删除失败", ye);
            }
            return reall_re;
        }

        /// <summary>
        /// Sends one issue record: its goods id, its batch, its validity date when one is set, and
        /// then the mapped record fields. A null Goods throws inside the try and ends as a logged
        /// false.
        /// </summary>
        public static bool InsertOrUpdate(OutRecordModel data)
        {
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("物品ID", data.Goods.ModelID.ToString());
                RequestHelper.AddParamToList("批次", data.Goods.Batch);
                // The validity date is sent only when its text is non-empty, so an empty date adds
                // no "有效期" parameter.
                if (string.IsNullOrEmpty(data.Goods.PeriodOfValidityStr) == false)
                {
                    RequestHelper.AddParamToList("有效期", data.Goods.PeriodOfValidityStr);
                }

                // Same column map as the load method, used here in the write direction.
                Hashtable hashtable = new Hashtable
                {
                    {"ID", "ID" },
                    {"出库单号", "RecordCode" },
                    { "出库时间", "RegisterTime" },
                    { "领用人", "Receiver" },
                    { "数量", "Count" },
                    { "总金额", "TotalPrice" },
                    { "领用类型", "ReceiveType" },
                    { "库管员", "Manager" },
                    { "备注", "Remark" }
                };
                foreach (DictionaryEntry item in hashtable)
                {
                    string valueStr = ReflectHelper.GetModelValue(item.Value.ToString(), data);
                    RequestHelper.AddParamToList(item.Key.ToString(), valueStr);
                }
                string json = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "OutRecord/InsertOrUpdate");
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


        /// <summary>
        /// Loads issue records with optional date bounds and text filters, and builds a
        /// GoodsConfigModel for each row from its goods columns.
        /// </summary>
        public static ObservableCollection<OutRecordModel> GetDataListFromDB(DateTime? startTime, DateTime? endTime, string goodsName, string recordEncode, string receiverName, string outType)
        {
            ObservableCollection<OutRecordModel> datas_result = new ObservableCollection<OutRecordModel>();
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                if (startTime.HasValue)
                {
                    // Dates go out as yyyy-MM-dd, dropping the time of day.
                    RequestHelper.AddParamToList("起始日期", startTime.Value.ToString("yyyy-MM-dd"));
                }
                if (endTime.HasValue)
                {
                    // One day is added to the end date, so the bound sent is the start of the
                    // following day rather than the start of the chosen end day.
                    RequestHelper.AddParamToList("终止日期", endTime.Value.AddDays(1).ToString("yyyy-MM-dd"));
                }
                RequestHelper.AddParamToList("物品名称", goodsName);
                RequestHelper.AddParamToList("出库单号", recordEncode);
                RequestHelper.AddParamToList("领用人", receiverName);
                RequestHelper.AddParamToList("领用类型", outType);

                string json = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "OutRecord/GetInfosDT");
                Hashtable hashtable = RequestHelper.StringToHashtable(json);
                if (hashtable["a"].ToString() == "1")
                {
                    DataTable allDT = RequestHelper.StringToDataTable(hashtable["b"].ToString());
                    for (int i = 0; i < allDT.Rows.Count; i++)
                    {
                        OutRecordModel outRecordModel = new OutRecordModel();

                        outRecordModel.Goods = new GoodsConfigModel
                        {
                            ModelID = Convert.ToDouble(allDT.Rows[i]["物品ID"].ToString()),
                            ModelType = allDT.Rows[i]["类型"].ToString(),
                            ModelName = allDT.Rows[i]["名称"].ToString(),
                            Specifications = allDT.Rows[i]["规格"].ToString(),
                            ModelUnit = allDT.Rows[i]["单位"].ToString(),
                            ModelPrice = Convert.ToDouble(allDT.Rows[i]["价格"].ToString()),
                            PeriodOfValidityStr = allDT.Rows[i]["有效期"].ToString(),
                            PeriodOfValidity = DateTimeHelper.ChangeStrToDT(allDT.Rows[i]["有效期"].ToString()),
                            Batch = allDT.Rows[i]["批次"].ToString(),
                        };

                        Hashtable hashtable_map = new Hashtable
                        {
                            {"ID", "ID" },
                            {"出库单号", "RecordCode" },
                            { "出库时间", "RegisterTime" },
                            { "领用人", "Receiver" },
                            { "数量", "Count" },
                            { "总金额", "TotalPrice" },
                            { "领用类型", "ReceiveType" },
                            { "库管员", "Manager" },
                            { "备注", "Remark" }
                        };
                        foreach (DictionaryEntry item in hashtable_map)
                        {
                            string valueStr = allDT.Rows[i][item.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(item.Value.ToString(), valueStr, outRecordModel);
                        }

                        // Cleared only after the reflected values are set, so a freshly loaded
                        // record starts unmarked.
                        outRecordModel.IsChanged = false;

                        datas_result.Add(outRecordModel);
                    }
                }
                else
                {
                    ATip.ts(hashtable["b"].ToString());
                }
            }
            catch (Exception ye)
            {
                LogHelper.CreateLog("从数据库获取信息失败", ye);
            }
            return datas_result;
        }

        /// <summary>
        /// Loads with the same filters, groups the records by goods name and returns one record per
        /// name. The first record of each group is reused with Count and TotalPrice replaced by the
        /// group sums; its other fields, such as record code and batch, stay those of that first
        /// record. Example: two rows for one name with counts 2 and 3 and totals 10 and 15 become
        /// one record with count 5 and total 25.
        /// </summary>
        public static ObservableCollection<OutRecordModel> StatisticsData_local_EntryRecordModel(DateTime? startTime, DateTime? endTime, string goodsName, string recordEncode, string receiverName, string outType)
        {
            ObservableCollection<OutRecordModel> datas_result = new ObservableCollection<OutRecordModel>();
            try
            {
                ObservableCollection<OutRecordModel> datas = GetDataListFromDB(startTime, endTime, goodsName, recordEncode, receiverName, outType);
                // Grouping is by name only, so different batches or goods ids that share a name
                // are merged.
                var temp = from d in datas
                           group d by d.Goods.ModelName;
                foreach (var q in temp)
                {
                    OutRecordModel model = q.First();
                    model.Count = q.Sum(p => p.Count);
                    model.TotalPrice = q.Sum(p => p.TotalPrice);
                    datas_result.Add(model);
                }
            }
            catch (Exception ye)
            {
                // Groups finished before an exception are still returned.
                LogHelper.CreateLog("统计库房数据出错失败", ye);
            }
            return datas_result;
        }

    }
}
