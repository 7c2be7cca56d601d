/*
 * Manages supplier records on the server: deleting by id, inserting or updating, and loading the
 * full list. Each request starts RequestHelper's parameter list, adds the token and fields, and
 * sends it to a Provider route with ReqAndResHelper.Request. A reply with "a" equal to "1" is
 * treated as success. Field values move between columns and ProviderModel properties through a
 * column-to-property map and ReflectHelper.
 */
using OralSystem.Models;
using so;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;

namespace OralSystem.Helpers
{
    public class ProviderConfigHelper
    {
        /// <summary>
        /// Shows a prompt for either server answer, success or refusal. An exception is only logged
        /// and gives false with no prompt.
        /// </summary>
        public static bool Delete(string id)
        {
            bool reall_re = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("ID", id);
                string json_re = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Provider/Delete");
                Hashtable hashtable_re = JsonHelper.StringToHashtable(json_re);
                if (hashtable_re["a"].ToString() == "1")
                {
                    reall_re = true;
                    AppPromptHelper.Prompt("删除成功");
                }
                else
                {
                    reall_re = false;
                    AppPromptHelper.Prompt("删除失败");
                }
            }
            catch (Exception ye)
            {
                LogHelper.CreateLog("删除失败", ye);
            }
            return reall_re;
        }

        /// <summary>
        /// Returns true only when the server accepts the record. A refusal gives false with no
        /// message, and exceptions are logged.
        /// </summary>
        public static bool InsertOrUpdate(ProviderModel data)
        {
            bool isSuccess = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);

                // The write map has no registration time, so that value is never sent, although
                // the load map reads it back.
                Hashtable hashtable = new Hashtable
                {
                    {"ID", "ID" },
                    {"名称", "Name" },
                    { "联系人", "Linkman" },
                    { "联系方式", "Phone" },
                    { "备注", "Remark" }
                };
                foreach (DictionaryEntry item in hashtable)
                {
                    string valueStr = ReflectHelper.GetModelValue(item.Value.ToString(), data);
                    RequestHelper.AddParamToList(item.Key.ToString(), valueStr);
                }
                {
                    string json = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Provider/InsertOrUpdate");
                    Hashtable hashtable_re = JsonHelper.StringToHashtable(json);
                    if (hashtable_re["a"].ToString() == "1")
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        isSuccess = false;
                    }
                }
            }
            catch (Exception ye)
            {
                LogHelper.CreateLog("向数据库插入记录失败", ye);
            }
            return isSuccess;
        }

        /// <summary>
        /// Loads every supplier; with isQuery true a "全部" entry with no ID comes first. That entry
        /// is added only after a successful reply, so a refusal yields an empty list.
        /// </summary>
        public static ObservableCollection<ProviderModel> GetDataListFromDB(bool isQuery)
        {
            ObservableCollection<ProviderModel> datas_result = new ObservableCollection<ProviderModel>();
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);

                string json = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Provider/GetInfosDT");
                Hashtable hashtable = RequestHelper.StringToHashtable(json);
                if (hashtable["a"].ToString() == "1")
                {
                    DataTable allDT = RequestHelper.StringToDataTable(hashtable["b"].ToString());
                    ProviderModel allModel = new ProviderModel { Name = "全部" };
                    if (isQuery)
                    {
                        datas_result.Add(allModel);
                    }
                    for (int i = 0; i < allDT.Rows.Count; i++)
                    {
                        ProviderModel providerModel = new ProviderModel();
                        Hashtable hashtable_map = new Hashtable
                        {
                            {"ID", "ID" },
                            {"名称", "Name" },
                            { "联系人", "Linkman" },
                            { "联系方式", "Phone" },
                            { "备注", "Remark" },
                            { "登记时间","RegisterTime"}
                        };
                        foreach (DictionaryEntry item in hashtable_map)
                        {
                            // Every mapped column must exist in the table, or the DataRow indexer
                            // throws and the rows read so far are returned.
                            string valueStr = allDT.Rows[i][item.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(item.Value.ToString(), valueStr, providerModel);
                        }
                        datas_result.Add(providerModel);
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

        public static ObservableCollection<ProviderModel> GetDataListFromDB()
        {
            return GetDataListFromDB(false);
        }

    }
}
