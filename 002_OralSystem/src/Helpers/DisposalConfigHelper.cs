/*
 * Reads and edits disposal types and disposal configuration entries through request endpoints.
 * Type operations are delegated to the inherited BaseConfigHelper methods with a DisposalType
 * endpoint path, and the returned base items are copied into DisposalTypeModel objects.
 * Configuration operations build their requests on the shared RequestHelper parameter list
 * themselves. Before doing so, they check a named permission through AuthorityHelper and return an
 * empty list or false when it is refused. Table columns and request keys are tied to model
 * properties by name through small Hashtable maps used with ReflectHelper, so a renamed property
 * must also be renamed in those maps.
 */
using OralSystem.Models;
using so;
using System;
using System.Collections;
using System.Data;
using System.Windows;
namespace OralSystem.Helpers
{
    public class DisposalConfigHelper : BaseConfigHelper
    {
        /// <summary>
        /// Copies only TypeID and TypeName from each base item into a new DisposalTypeModel; an
        /// exception from the base call is logged and an empty list is returned.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<DisposalTypeModel> GetDataListFromDB_type()
        {
            var list = new System.Collections.ObjectModel.ObservableCollection<DisposalTypeModel>();
            try
            {
                var list1 = GetDataListFromDB_BaseType("DisposalType/GetInfosDT");
                foreach (var item in list1)
                {
                    list.Add(new DisposalTypeModel()
                    {
                        TypeID = item.TypeID,
                        TypeName = item.TypeName
                    });
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", ex);
            }
            return list;
        }

        /// <summary>
        /// Passes the base delete result through; an exception is logged and reported as false.
        /// </summary>
        public static bool DeleteDataFromDB_type(DisposalTypeModel data)
        {
            bool result = false;
            try
            {
                result = Delete_BaseType(data, "DisposalType/Delete");
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库保存处置记录失败", ex);
            }
            return result;
        }

        /// <summary>
        /// There is no try/catch here, so an exception from the base call reaches the caller
        /// instead of being logged.
        /// </summary>
        public static bool UpdateOrInsert_type(DisposalTypeModel data)
        {
            return InsertOrUpdate_BaseType(data, "DisposalType/InsertOrUpdate");
        }

        /// <summary>
        /// Passes null as the type value to the overload below.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<DisposalConfigModel> GetDataListFromDB_config()
        {
            return GetDataListFromDB_config(null);
        }

        /// <summary>
        /// Without the view permission, the method returns an empty list before any request is
        /// sent.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<DisposalConfigModel> GetDataListFromDB_config(string type)
        {
            var list = new System.Collections.ObjectModel.ObservableCollection<DisposalConfigModel>();
            if(!AuthorityHelper.ValidateAuthority("查看处置与收费", "权限不足，请联系管理员！"))
            {
                return list;
            }
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("处置类型", type);
                string req = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "DisposalConfig/GetInfosDT");
                Hashtable reqBackState = RequestHelper.StringToHashtable(req);
                if (reqBackState["a"].ToString() == "1")
                {
                    DataTable dt = RequestHelper.StringToDataTable(reqBackState["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Price is handled outside the column map. A DBNull cell becomes 0 and
                        // anything else goes through double.Parse, so a non-numeric price throws,
                        // is logged, and only the rows read before it are returned.
                        double price = 0;
                        if (!(dt.Rows[i]["价格"] is DBNull))
                        {
                            price = double.Parse(dt.Rows[i]["价格"].ToString());
                        }                      
                        var model = new DisposalConfigModel();
                        // Maps each table column to the model property of that name and is rebuilt
                        // for every row. Hashtable order is not defined, but each entry sets a
                        // different property, so the order does not matter. Every column in the
                        // map must exist in the table, or the row indexer throws.
                        Hashtable pro = new Hashtable()
                        {
                            { "处置代码","DisposalCode"},
                            { "备注","Remark"},
                            {"处置ID","DisposalID"},
                            {"处置类型","DisposalType"},
                            {"处置名称","DisposalName"},
                            {"单位","Unit"},
                            {"费用类型","ChargeType"},
                        };
                        foreach (DictionaryEntry entry in pro)
                        {
                            string value = dt.Rows[i][entry.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(entry.Value.ToString(), value, model);
                        }
                        model.DisposalPrice = price;
                        // Cleared after all values are assigned, so the freshly loaded model
                        // starts out flagged as unchanged.
                        model.IsChanged = false;
                        list.Add(model);
                    }
                }
                else
                {
                    UIHelper.ShowMsg(reqBackState["b"].ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取信息失败", ex);
            }
            return list;
        }

        public static bool DeleteDataFromDB_config(DisposalConfigModel data)
        {
            if(!AuthorityHelper.ValidateAuthority("配置处置与收费", "权限不足，请联系管理员！"))
            {
                return false;
            }
            bool result = false;
            // An ID of 0 is reported as deleted without any request being sent, but only after the
            // permission check.
            if(data.DisposalID==0)
            {
                return true;
            }
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("处置ID", data.DisposalID.ToString());
                string req = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "DisposalConfig/Delete");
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

        public static bool UpdateOrInsert_config(DisposalConfigModel data)
        {
            bool result = false;
            if (!AuthorityHelper.ValidateAuthority("配置处置与收费", "权限不足，请联系管理员！"))
            {
                return false;
            }
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                #region 参数列表
                // Unlike the read map, this one includes the price, so DisposalPrice is sent as
                // text from ReflectHelper.GetModelValue along with the ID. The InsertOrUpdate
                // endpoint receives that ID, which leaves the choice between insert and update to
                // the server.
                Hashtable pro = new Hashtable()
                {
                    { "处置代码","DisposalCode"},
                            { "备注","Remark"},
                            {"处置ID","DisposalID"},
                            {"价格","DisposalPrice"},
                            {"处置类型","DisposalType"},
                            {"处置名称","DisposalName"},
                            {"单位","Unit"},
                            {"费用类型","ChargeType"},
                };
                foreach (DictionaryEntry entry in pro)
                {
                    string value = ReflectHelper.GetModelValue(entry.Value.ToString(), data);
                    RequestHelper.AddParamToList(entry.Key.ToString(), value);
                }
                #endregion
                string req = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "DisposalConfig/InsertOrUpdate");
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
