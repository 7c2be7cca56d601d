/*
 * Wraps server calls for simple configuration lists: reading, deleting and saving BaseTypeModel
 * entries, and deleting BaseConfigModel entries, each against a controller route the caller
 * passes. Every call follows the same order on RequestHelper: InitParamList, AddParamToList for
 * the token and any fields, ChangeParamListToHashtable, then so.ReqAndResHelper.Request with the
 * route. The reply becomes a Hashtable. Its "a" entry equals "1" on success, and its "b" entry
 * holds either the data table text or a message. Exceptions in the request steps are logged, and
 * the method returns what it has built so far.
 */
using System;
using System.Collections.ObjectModel;
using OralSystem.Models;

namespace OralSystem.Helpers
{
    public class BaseConfigHelper
    {
        #region BaseType操作

        /// <summary>
        /// Reads the columns 类型ID and 类型名称 of each returned row into a BaseTypeModel. If the server
        /// reports failure, its "b" message is shown as a toast and the empty collection is
        /// returned.
        /// </summary>
        public static ObservableCollection<BaseTypeModel> GetDataListFromDB_BaseType(string controller)
        {
            var tempColl = new ObservableCollection<BaseTypeModel>();
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                var res = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), controller);
                var res_data = RequestHelper.StringToHashtable(res);
                if (res_data["a"].ToString() == "1")
                {
                    var data = RequestHelper.StringToDataTable(res_data["b"].ToString());

                    // double.Parse throws on a non-numeric ID. The catch below then returns the
                    // rows added before that one, so the list can be partial.
                    for (var i = 0; i < data.Rows.Count; i++)
                    {
                        tempColl.Add(new BaseTypeModel
                                     {
                                         TypeID = double.Parse(data.Rows[i]["类型ID"].ToString()),
                                         TypeName = data.Rows[i]["类型名称"].ToString()
                                     });
                    }
                }
                else
                {
                    ToasterHelper.ShowToast(res_data["b"].ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", ex);
            }
            return tempColl;
        }

        /// <summary>
        /// 从数据库获取类型信息
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<BaseTypeModel> GetDataListFromDB_BaseType2(string controller, bool? isQuery)
        {
            // Sends the same request as GetDataListFromDB_BaseType but reads the columns ID and
            // Name. It can also put one placeholder entry with TypeID 0 first: "全部" when isQuery
            // is true, "请选择" when false, and none when null. With isQuery true and two server
            // rows, the result holds three items, with the placeholder first.
            var tempColl = new ObservableCollection<BaseTypeModel>();
            if (isQuery.HasValue)
            {
                if (isQuery.Value)
                {
                    tempColl.Add(new BaseTypeModel
                                 {
                                     TypeName = "全部",
                                     TypeID = 0
                                 });
                }
                else
                {
                    tempColl.Add(new BaseTypeModel
                                 {
                                     TypeName = "请选择",
                                     TypeID = 0
                                 });
                }
            }

            // The placeholder is added before the request, so it stays in the list even when the
            // request fails or throws.
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                var res = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), controller);
                var res_data = RequestHelper.StringToHashtable(res);
                if (res_data["a"].ToString() == "1")
                {
                    var data = RequestHelper.StringToDataTable(res_data["b"].ToString());

                    for (var i = 0; i < data.Rows.Count; i++)
                    {
                        tempColl.Add(new BaseTypeModel
                                     {
                                         TypeID = double.Parse(data.Rows[i]["ID"].ToString()),
                                         TypeName = data.Rows[i]["Name"].ToString()
                                     });
                    }
                }
                else
                {
                    ToasterHelper.ShowToast(res_data["b"].ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", ex);
            }
            return tempColl;
        }

        /// <summary>
        /// 从数据库删除信息
        /// </summary>
        /// <returns></returns>
        public static bool Delete_BaseType(BaseTypeModel data, string controller)
        {
            // The user is asked to confirm before anything else. Declining returns false with no
            // request and no message.
            if (!AppPromptHelper.PromptWithReturn_delete())
            {
                return false;
            }
            bool bResult = false;
            try
            {
                // A null data skips the request and returns false without any prompt.
                if (data != null)
                {
                    // An entry with TypeID 0, such as the placeholder from
                    // GetDataListFromDB_BaseType2, is reported as deleted without sending a
                    // request.
                    if (data.TypeID == 0)
                    {
                        return true;
                    }

                    RequestHelper.InitParamList();
                    RequestHelper.AddParamToList("Token", RequestHelper.Token);

                    RequestHelper.AddParamToList("类型ID", data.TypeID.ToString());

                    var res = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), controller);
                    var res_data = JsonHelper.StringToHashtable(res);
                    if (res_data["a"].ToString() == "1")
                    {
                        bResult = true;
                    }
                    // The success or failure prompt appears only when a reply was parsed. An
                    // exception skips both and returns false.
                    if (bResult)
                    {
                        AppPromptHelper.Prompt("删除成功");
                    }
                    else
                    {
                        AppPromptHelper.Prompt("删除失败");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库保存处置记录失败", ex);
            }
            return bResult;
        }

        /// <summary>
        /// 向数据库配置插入信息
        /// </summary>
        /// <returns></returns>
        public static bool InsertOrUpdate_BaseType(BaseTypeModel data, string controller)
        {
            // Sends the TypeID and TypeName of data to the given controller. The method itself
            // does not branch on TypeID, so insert versus update depends on the route the caller
            // picks. Returns true only when the reply's "a" is "1". A failure shows no message,
            // and a null data throws inside the try and yields false.
            bool bResult = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);

                RequestHelper.AddParamToList("类型ID", data.TypeID.ToString());
                RequestHelper.AddParamToList("类型名称", data.TypeName);

                var res = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), controller);
                var res_data = JsonHelper.StringToHashtable(res);
                if (res_data["a"].ToString() == "1")
                {
                    bResult = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库插入处置记录失败", ex);
            }
            return bResult;
        }

        #endregion


        #region 牙椅、牙科技师删除操作

        /// <summary>
        /// 从数据库删除信息
        /// </summary>
        /// <returns></returns>
        public static bool Delete_BaseConfig(BaseConfigModel data, string controller, string idFieldName)
        {
            // Unlike Delete_BaseType, this has no confirmation step and no TypeID 0 shortcut. The
            // caller names the ID parameter through idFieldName, and the value comes from
            // data.ModelID. A reply with "a" equal to "1" gives true and a success prompt;
            // anything else gives a failure prompt. An exception, including one from a null data,
            // is logged and returns false with no prompt.
            bool bResult = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);

                RequestHelper.AddParamToList(idFieldName, data.ModelID.ToString());

                var res = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), controller);
                var res_data = JsonHelper.StringToHashtable(res);
                if (res_data["a"].ToString() == "1")
                {
                    bResult = true;
                }
                if (bResult)
                {
                    AppPromptHelper.Prompt("删除成功");
                }
                else
                {
                    AppPromptHelper.Prompt("删除失败");
                }
                return bResult;
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库保存记录失败", ex);
            }
            return bResult;
        }

        #endregion
    }
}
