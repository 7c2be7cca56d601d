/*
 * Loads, saves and deletes goods categories and goods definitions through the server API. Category
 * calls go through the BaseConfigHelper methods with a route string. The goods calls build their
 * own request: they start RequestHelper's parameter list, add the token and each field, then hand
 * the list to ReqAndResHelper.Request. Replies are read as a hashtable where "a" equal to "1"
 * means success and "b" carries either the table text or the message passed to ATip.ts. A
 * Hashtable pairs column names with model property names, and ReflectHelper copies values across
 * by property name in both directions.
 */
using OralSystem.Models;
using so;
using System;
using System.Collections;
using System.Collections.ObjectModel;

namespace OralSystem.Helpers
{
    public class GoodsConfigHelper:BaseConfigHelper
    {
        /// <summary>
        /// Builds the category list for a picker or query box; with isQuery true a "全部" entry with
        /// no TypeID comes first. Whenever the fetch completes, the list holds "处方药品类": if the
        /// server rows lack it, one is added at the end with no TypeID. Example: server rows A and
        /// B with isQuery true give 全部, A, B, 处方药品类.
        /// </summary>
        public static ObservableCollection<GoodsTypeModel> GetDataListFromDB_type(bool isQuery)
        {
            ObservableCollection<GoodsTypeModel> datas_result = new ObservableCollection<GoodsTypeModel>();
            if (isQuery)
            {
                datas_result.Add(new GoodsTypeModel { TypeName = "全部" });
            }
            try
            {
                // Set when the server already returned the prescription category, so the fallback
                // entry is not added a second time.
                bool flag = false;

                foreach (BaseTypeModel item in GetDataListFromDB_BaseType("GoodsType/GetInfosDT"))
                {
                    if (item.TypeName == "处方药品类")
                    {
                        flag = true;
                    }
                    datas_result.Add(new GoodsTypeModel { TypeID = item.TypeID, TypeName = item.TypeName });
                }

                if (!flag)
                {
                    datas_result.Add(new GoodsTypeModel { TypeName = "处方药品类" });
                }
                
            }
            catch (Exception ye)
            {
                // On any failure the entries added so far are still returned, but without the
                // appended category.
                LogHelper.CreateLog("从数据库获取患者信息失败", ye);
            }
            return datas_result;
        }

        public static ObservableCollection<GoodsTypeModel> GetDataListFromDB_type()
        {
            return GetDataListFromDB_type(false);
        }

        public static bool Delete_type(GoodsTypeModel data)
        {
            return Delete_BaseType(data, "GoodsType/Delete");
        }

        public static bool InsertOrUpdate_type(GoodsTypeModel data)
        {
            return InsertOrUpdate_BaseType(data, "GoodsType/InsertOrUpdate");
        }




        public static ObservableCollection<GoodsConfigModel> GetDataListFromDB_config()
        {
            return GetDataListFromDB_config(null);
        }

        /// <summary>
        /// Loads goods definitions filtered by the "类型" parameter; the parameterless overload
        /// passes null. Each row is copied into a new GoodsConfigModel through the column map, and
        /// rows added before an exception are still returned.
        /// </summary>
        public static ObservableCollection<GoodsConfigModel> GetDataListFromDB_config(string type)
        {
            ObservableCollection<GoodsConfigModel> datas_result = new ObservableCollection<GoodsConfigModel>();
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token",RequestHelper.Token);
                RequestHelper.AddParamToList("类型",type);
                string json = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "GoodsConfig/GetInfosDT");
                Hashtable hashtable = RequestHelper.StringToHashtable(json);
                if (hashtable["a"].ToString() == "1")
                {
                    System.Data.DataTable table = RequestHelper.StringToDataTable(hashtable["b"].ToString());
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        // Price is read on its own so a DBNull column becomes 0.0; the assignment
                        // after the mapping loop then overwrites whatever the reflection step
                        // stored in ModelPrice.
                        double myPrice = 0.0;
                        if ((table.Rows[i]["价格"]is System.DBNull)==false)
                        {
                            // double.Parse uses the current culture and throws on text that is not
                            // a number, which ends the whole load through the catch below.
                            myPrice= double.Parse(table.Rows[i]["价格"].ToString());
                        }
                        
                        
                        GoodsConfigModel data = new GoodsConfigModel();
                        // Maps each database column to the model property it fills; it is rebuilt
                        // for every row.
                        Hashtable hashtable2 = new Hashtable
                        {
                            { "ID", "ModelID" },
                            { "备注", "Remark" },
                            { "价格", "ModelPrice" },
                            { "最低报警数量", "AlertCount" },
                            { "类型", "ModelType" },
                            { "名称","ModelName"},
                            { "单位", "ModelUnit" },
                            { "规格", "Specifications" },
                            { "使用方法", "DirectionForUse" }
                        };
                        foreach (DictionaryEntry item in hashtable2)
                        {
                            string valueStr = table.Rows[i][item.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(item.Value.ToString(), valueStr, data);
                        }
                        // Must come after the mapping loop so the DBNull fallback of 0.0 replaces
                        // the reflected value.
                        data.ModelPrice = myPrice;
                        datas_result.Add(data);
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
        /// Deletion is handed to the base helper with "ID" as the key column.
        /// </summary>
        public static bool Delete_config(GoodsConfigModel data)
        {
            return Delete_BaseConfig(data,"GoodsConfig/Delete","ID");
        }

        /// <summary>
        /// Sends every mapped property as a string parameter and returns true only when the reply's
        /// "a" is "1". Otherwise the reply text goes to ATip.ts; exceptions are logged and give
        /// false.
        /// </summary>
        public static bool InsertOrUpdate_config(GoodsConfigModel data)
        {
            bool isSuccess = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token",RequestHelper.Token);
                // Unlike the read map, this one also sends NameLogogram, which the load does not
                // copy back into the model.
                Hashtable hashtable = new Hashtable
                        {
                            { "ID", "ModelID" },
                            { "备注", "Remark" },
                            { "价格", "ModelPrice" },
                            { "最低报警数量", "AlertCount" },
                            { "NameLogogram", "NameLogogram" },
                            { "类型", "ModelType" },
                            { "名称","ModelName"},
                            { "单位", "ModelUnit" },
                            { "规格", "Specifications" },
                            { "使用方法", "DirectionForUse" }
                        };
                foreach (DictionaryEntry item in hashtable)
                {
                    string valueStr = ReflectHelper.GetModelValue(item.Value.ToString(), data);
                    RequestHelper.AddParamToList(item.Key.ToString(), valueStr);
                }

                string json = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "GoodsConfig/InsertOrUpdate");
                Hashtable hashtable2 = JsonHelper.StringToHashtable(json);
                if (hashtable2["a"].ToString() == "1")
                {
                    isSuccess = true;
                }
                else
                {
                    ATip.ts(hashtable2["b"].ToString());
                }
            }
            catch (Exception ye)
            {
                LogHelper.CreateLog("向数据库插入处置记录失败", ye);
            }
            return isSuccess;
        }

        
    }
}
