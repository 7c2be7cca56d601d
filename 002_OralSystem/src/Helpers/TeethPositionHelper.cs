/*
 * Creates, reads, updates and deletes tooth-position records through the TeethPosition routes.
 * Each request starts the RequestHelper parameter list with InitParamList, adds the token and its
 * fields, and sends it. An "a" value of "1" in the JSON reply counts as success. The eight
 * position fields travel by reflection through a Hashtable that maps parameter or column names to
 * TeethPositionModel properties. Insert sends only those eight, while update and read also carry
 * 牙位序号, and insert returns the reply's "b" value.
 */
using OralSystem.Models;
using so;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;

namespace OralSystem.Helpers
{
    /// <summary>
    /// 牙齿记录诊断辅助类
    /// </summary>
    class TeethPositionHelper
    {
        /// <summary>
        /// 从数据库中删除记录
        /// </summary>
        /// <param name="teethPositionEncode"></param>
        /// <returns></returns>
        public static bool DeleteDataFromDB_Info(string teethPositionEncode)
        {
            // The user must confirm before anything is sent. Declining returns false with no
            // request, so the result does not tell a refusal from a failed delete.
            if (!AppPromptHelper.PromptWithReturn_delete())
            {
                return false;
            }

            // flag is never set, so true comes only from the early return on an "a" of "1", and
            // every other path returns false.
            bool flag = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("牙位序号", teethPositionEncode);
                string result = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "TeethPosition/Delete");
                Hashtable table = JsonHelper.StringToHashtable(result);
                if (table["a"].ToString() == "1")
                {
                    return true;
                }
                else
                {
                    table["b"].ToString().ts();
                }
            }
            catch (Exception ex)
            {
                // A network error or a reply without an "a" entry is logged here and gives false.
                LogHelper.CreateLog("删除失败", ex);
            }
            return flag;
        }


        /// <summary>
        /// 向数据库插入记录
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string InsertDataToDB_Info(TeethPositionModel data)
        {
            // Returns the reply's "b" value on success and string.Empty after a refused reply or
            // an exception, so callers check the string rather than a bool.
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // 牙位序号 is left out of the insert mapping; the reply's "b" value is what the method
                // hands back instead.
                Hashtable FieldsMapping = new Hashtable()
                {
                    {"恒左上","LeftTop_P"},
                    {"恒左下","LeftDown_P"},
                    {"恒右上","RightTop_P"},
                    {"恒右下","RightDown_P"},
                    {"乳左上","LeftTop_B"},
                    {"乳左下","LeftDown_B"},
                    {"乳右上","RightTop_B"},
                    {"乳右下","RightDown_B"}
                };
                // Hashtable enumeration has no fixed order, so the eight parameters are added in
                // an order unrelated to this listing, and the request carries them by name.
                foreach (DictionaryEntry item in FieldsMapping)
                {
                    string obj = ReflectHelper.GetModelValue(item.Value.ToString(), data);
                    RequestHelper.AddParamToList(item.Key.ToString(), obj);
                }

                string result = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "TeethPosition/Insert");
                Hashtable table = JsonHelper.StringToHashtable(result);
                if (table["a"].ToString() == "1")
                {
                    return table["b"].ToString();
                }
                else
                {
                    table["b"].ToString().ts();
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库插入记录失败", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// 从数据库获取某一条记录
        /// </summary>
        /// <param name="encode"></param>
        /// <returns></returns>
        public static ObservableCollection<TeethPositionModel> GetDataListFromDB(string encode)
        {
            // Although a single 牙位序号 is sent, the rows come back as a collection. It is empty
            // after a refused reply or an exception, and partly filled if a row lacks a mapped
            // column.
            ObservableCollection<TeethPositionModel> list = new ObservableCollection<TeethPositionModel>();
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("牙位序号", encode);
                string result = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "TeethPosition/GetInfosDT");
                Hashtable table = RequestHelper.StringToHashtable(result);
                if (table["a"].ToString() == "1")
                {
                    DataTable dt = RequestHelper.StringToDataTable(table["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        TeethPositionModel model = new TeethPositionModel();
                        // This mapping adds 牙位序号 to the eight insert fields, so the key read back
                        // here is what UpdateDataToDB_Info sends to name its record.
                        Hashtable FieldsMapping = new Hashtable()
                    {
                        {"牙位序号","TeethPositionEncode"},
                        {"恒左上","LeftTop_P"},
                        {"恒左下","LeftDown_P"},
                        {"恒右上","RightTop_P"},
                        {"恒右下","RightDown_P"},
                        {"乳左上","LeftTop_B"},
                        {"乳左下","LeftDown_B"},
                        {"乳右上","RightTop_B"},
                        {"乳右下","RightDown_B"}
                    };
                        foreach (DictionaryEntry item in FieldsMapping)
                        {
                            // A DBNull cell's ToString gives an empty string, which is what
                            // SetModelValue receives for that property.
                            string p = dt.Rows[i][item.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(item.Value.ToString(), p, model);
                        }
                        list.Add(model);
                    }
                }
                else
                {
                    table["b"].ToString().ts();
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取信息失败", ex);
            }
            return list;
        }

        /// <summary>
        /// 更新一条数据至数据库
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool UpdateDataToDB_Info( TeethPositionModel data)
        {
            // Unlike DeleteDataFromDB_Info, the update asks for no confirmation. The model's
            // TeethPositionEncode is sent as 牙位序号 together with the eight position fields.
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                Hashtable FieldsMapping = new Hashtable()
                {
                    {"牙位序号","TeethPositionEncode"},
                    {"恒左上","LeftTop_P"},
                    {"恒左下","LeftDown_P"},
                    {"恒右上","RightTop_P"},
                    {"恒右下","RightDown_P"},
                    {"乳左上","LeftTop_B"},
                    {"乳左下","LeftDown_B"},
                    {"乳右上","RightTop_B"},
                    {"乳右下","RightDown_B"}
                };
                foreach (DictionaryEntry item in FieldsMapping)
                {
                    string obj = ReflectHelper.GetModelValue(item.Value.ToString(), data);
                    RequestHelper.AddParamToList(item.Key.ToString(), obj);
                }
                string result = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "TeethPosition/Update");
                Hashtable table = JsonHelper.StringToHashtable(result);
                if (table["a"].ToString() == "1")
                {
                    return true;
                }
                else
                {
                    // A refused reply passes "b" to ts and returns false, while an exception is
                    // logged and reaches the final return false.
                    table["b"].ToString().ts();
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("更新失败", ex);
            }
            return false;
        }
    }
}
