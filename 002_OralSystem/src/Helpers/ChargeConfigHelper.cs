/*
 * Loads, deletes, inserts and updates charge types through request endpoints, with every method
 * following the same steps on the shared RequestHelper parameter list: start it with
 * InitParamList, add the session Token and the method's fields, convert it to a Hashtable, send it
 * to an endpoint path, then parse the reply. A reply field "a" equal to "1" means success. Field
 * "b" carries the data on success, or a message that is shown to the user otherwise. Exceptions
 * are logged and turned into an empty list or false.
 */
using OralSystem.Models;
using so;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
namespace OralSystem.Helpers
{
    public class ChargeConfigHelper
    {
        /// <summary>
        /// Builds the list from the returned table, reading the ID column as a double and the name
        /// as text, then appends one fixed entry with TypeID 0 after all server rows. That fixed
        /// entry is added only on a "1" status, so a failed reply or an exception yields a list
        /// without it.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<ChargeTypeConfigModel> GetDataListFromDB_type()
        {
            var list = new System.Collections.ObjectModel.ObservableCollection<ChargeTypeConfigModel>();
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                string req = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "ChargeType/GetInfosDT");
                Hashtable reqBackState = RequestHelper.StringToHashtable(req);
                if (reqBackState["a"].ToString() == "1")
                {
                    DataTable dt = RequestHelper.StringToDataTable(reqBackState["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // TypeID goes through double.Parse, so an ID cell that is not a number
                        // throws; the error is logged and the rows already added stay in the
                        // returned list.
                        list.Add(new ChargeTypeConfigModel()
                        {
                            TypeID = double.Parse(dt.Rows[i]["类型ID"].ToString()),
                            TypeName = dt.Rows[i]["类型名称"].ToString(),
                        });
                    }
                    list.Add(new ChargeTypeConfigModel()
                    {
                        TypeID =0,
                        TypeName = "默认类型",
                    });
                }
                else
                {
                    UIHelper.ShowMsg(reqBackState["b"].ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", ex);
            }
            return list;
        }
        /// <summary>
        /// Asks the user to confirm first, and declining returns false with no request sent. Only
        /// the type ID is sent. The result is true only on status "1"; a failure status shows the
        /// server message and an exception is logged, and both return false.
        /// </summary>
        public static bool DeleteDataFromDB_type(ChargeTypeConfigModel data)
        {
            if (!AppPromptHelper.PromptWithReturn_delete())
            {
                return false;
            }
            bool result = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("类型ID", data.TypeID.ToString());
                string req = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "ChargeType/Delete");
                Hashtable reqBackState = JsonHelper.StringToHashtable(req);
                if (reqBackState["a"].ToString() == "1")
                {
                    return true;
                }
                else
                {
                    UIHelper.ShowMsg(reqBackState["b"].ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库保存处置记录失败", ex);
            }
            return result;
        }

        /// <summary>
        /// Sends only the name, so the argument's TypeID is not used and any ID is left to the
        /// server; returns true only on status "1".
        /// </summary>
        public static bool InsertDataToDB_type(ChargeTypeConfigModel data)
        {
            bool result = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("类型名称", data.TypeName);
                string req = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "ChargeType/Insert");
                Hashtable reqBackState = JsonHelper.StringToHashtable(req);
                if (reqBackState["a"].ToString() == "1")
                {
                    return true;
                }
                else
                {
                    UIHelper.ShowMsg(reqBackState["b"].ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库插入处置记录失败", ex);
            }
            return result;
        }

        /// <summary>
        /// Sends both the ID and the name; unlike delete, it asks for no confirmation first.
        /// </summary>
        public static bool UpdateDataToDB_type(ChargeTypeConfigModel data)
        {
            bool result = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("类型ID", data.TypeID.ToString());
                RequestHelper.AddParamToList("类型名称", data.TypeName);
                string req = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "ChargeType/Update");
                Hashtable reqBackState = JsonHelper.StringToHashtable(req);
                if (reqBackState["a"].ToString() == "1")
                {
                    return true;
                }
                else
                {
                    UIHelper.ShowMsg(reqBackState["b"].ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库插入处置记录失败", ex);
            }
            return result;
        }

        /// <summary>
        /// Sends the same ID and name fields as the update but to the InsertOrUpdate endpoint, so
        /// the choice between insert and update is made by the server.
        /// </summary>
        public static bool UpdateOrInsert_type(ChargeTypeConfigModel data)
        {
            bool result = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("类型ID", data.TypeID.ToString());
                RequestHelper.AddParamToList("类型名称", data.TypeName);
                string req = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "ChargeType/InsertOrUpdate");
                Hashtable reqBackState = JsonHelper.StringToHashtable(req);
                if (reqBackState["a"].ToString() == "1")
                {
                    return true;
                }
                else
                {
                    UIHelper.ShowMsg(reqBackState["b"].ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库插入处置记录失败", ex);
            }
            return result;
        }
    }
}
