/*
 * Wraps the server's Authority endpoints and answers permission checks for the signed-in employee.
 * Each server call first calls RequestHelper.InitParamList, then adds the Token and other fields
 * with AddParamToList, and passes ChangeParamListToHashtable() with an endpoint path to
 * so.ReqAndResHelper.Request. The reply is parsed into a Hashtable in which "a" equal to "1" means
 * success and "b" carries the payload or an error message. Reads turn each returned row into an
 * AuthorityFunctionModel through a column-to-property map and ReflectHelper.SetModelValue. The
 * Validate methods read only EmployeeHelper.CurrentEmployee.AuthorityList and make no request.
 */
using OralSystem.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace OralSystem.Helpers
{
    /// <summary>
    ///     权限管理Helper类
    /// </summary>
    internal class AuthorityHelper
    {
        /// <summary>
        /// Saves a role's function list in one request. The role named 院长 returns true before any
        /// request, so nothing is ever sent for it, and a null role returns false. One row per
        /// entry of FunctionModelList is built in GetTableSchema's column order, with the ID left
        /// null and the status set to 正常. For example, a role with two functions sends a two-row
        /// table. The rows go as JSON in "data", next to the role name in "名称". Any exception,
        /// including a reply with no "a" key (null.ToString() throws), is logged and yields false.
        /// </summary>
        public static bool Update(AuthorityRoleModel RoleModel)
        {
            //如果是院长，直接返回true
            if (RoleModel != null && RoleModel.RoleName == "院长")
            {
                return true;
            }

            try
            {
                if (RoleModel == null)
                    return false;

                DataTable dt = GetTableSchema();
                DataRow dr;

                foreach (AuthorityFunctionModel m in RoleModel.FunctionModelList)
                {
                    dr = dt.NewRow();
                    // These writes go by index, so they depend on the column order set in
                    // GetTableSchema. Reordering those columns changes which field each value
                    // lands in.
                    dr[0] = null;
                    dr[1] = RoleModel.HospitalID;
                    dr[2] = RoleModel.RoleName;
                    // A null entry is sent with function ID "0" instead of throwing. The cast to
                    // object lets the string and FunctionID share one conditional.
                    dr[3] = m == null ? (object)"0" : m.FunctionID;
                    dr[4] = RoleModel.Remark;
                    dr[5] = "正常";
                    dt.Rows.Add(dr);
                }

                // Serialization happens only after every row is added. An empty FunctionModelList
                // still sends the serialized zero-row table.
                string json = JsonHelper.ChangeDataTableToJson(dt);
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("名称", RoleModel.RoleName);
                RequestHelper.AddParamToList("data", json);
                string jsonResult = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Authority/Update");
                System.Collections.Hashtable hashtable = JsonHelper.StringToHashtable(jsonResult);
                // Any reply other than "a" = "1" is reported only as false. The server's message
                // in "b" is not shown here, unlike in the read methods.
                if (hashtable["a"].ToString() == "1")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception err)
            {
                LogHelper.CreateLog("向数据库插入记录失败", err);
                return false;
            }
        }

        /// <summary>
        ///     从数据库获取所有信息
        /// </summary>
        /// <returns>数据集合</returns>
        public static ObservableCollection<AuthorityRoleModel> GetInfoFromDB()
        {
            // Builds one AuthorityRoleModel per distinct role name from the flat role-function
            // rows returned by Authority/GetInfosDT. The returned collection is empty when the
            // server refuses (its "b" message is shown with TipHelper.ts) or when any exception
            // occurs, because roles are assembled only after every row has been read.
            ObservableCollection<AuthorityRoleModel> authorityRoleModelList = new ObservableCollection<AuthorityRoleModel>();


            // Holds the flat list of every row before grouping. It is local and is dropped once
            // the roles are built.
            ObservableCollection<AuthorityFunctionModel> authorityFunctionList = new ObservableCollection<AuthorityFunctionModel>();
            try
            {

                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                string jsonResult = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Authority/GetInfosDT");
                System.Collections.Hashtable hashtable = RequestHelper.StringToHashtable(jsonResult);
                if (hashtable["a"].ToString() == "1")
                {
                    DataTable dt = RequestHelper.StringToDataTable(hashtable["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        AuthorityFunctionModel authorityFunctionModel = new AuthorityFunctionModel();

                        // Maps returned column names to AuthorityFunctionModel property names.
                        // Each value is read as a string and set by name through ReflectHelper. A
                        // column missing from the reply makes the DataRow indexer throw, which
                        // aborts the whole read.
                        Hashtable valueList = new Hashtable
                        {
                             {"角色名称", "RoleName"},
                             {"功能类别", "FunctionType"},
                             {"功能名称", "FunctionName"},
                             {"功能备注", "FunctionDesc"},
                             {"功能权限ID", "FunctionID"},
                        };
                        foreach (DictionaryEntry entry in valueList)
                        {
                            string fieldValue = dt.Rows[i][entry.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(entry.Value.ToString(), fieldValue, authorityFunctionModel);
                        }
                        authorityFunctionList.Add(authorityFunctionModel);
                    }

                    /*按角色分组*/
                    var RoleModelList_Group = from p in authorityFunctionList group p by p.RoleName into G select G;
                    // Grouping keeps the order in which each role name first appears, so roles
                    // come out in server row order. For example, rows for A, B, A give role A with
                    // two functions, then role B with one.
                    foreach (var group in RoleModelList_Group)
                    {
                        // Every role gets the same HospitalID, converted from
                        // RequestHelper.HospitalNum, instead of a value taken from the rows.
                        AuthorityRoleModel authorityRoleModel = new AuthorityRoleModel() { FunctionModelList = new System.Collections.ObjectModel.ObservableCollection<AuthorityFunctionModel>(), RoleName = group.Key, HospitalID = Convert.ToDouble(RequestHelper.HospitalNum) };
                        foreach (AuthorityFunctionModel model in group)
                        {
                            authorityRoleModel.FunctionModelList.Add(model);
                        }
                        authorityRoleModelList.Add(authorityRoleModel);
                    }
                }
                else
                {
                    TipHelper.ts(hashtable["b"].ToString());
                }
            }
            catch (Exception err)
            {
                LogHelper.CreateLog("从数据库获取信息失败", err);
            }
            return authorityRoleModelList;
        }

        /// <summary>
        /// Defines the six string columns that Update fills by position, in the order its index
        /// writes assume.
        /// </summary>
        private static DataTable GetTableSchema()
        {
            DataTable dt = new DataTable();
            dt.Columns.AddRange(new DataColumn[]
                {
                    new DataColumn("ID", typeof (string)),
                    new DataColumn("隶属诊所", typeof (string)),
                    new DataColumn("名称", typeof (string)),
                    new DataColumn("功能权限ID", typeof(string)),
                    new DataColumn("备注", typeof(string)),
                    new DataColumn("状态", typeof(string))
                });
            return dt;
        }
        
        /// <summary>
        ///     从数据库获取所有信息,权限修改界面专用
        /// </summary>
        /// <returns>数据集合</returns>
        public static ObservableCollection<AuthorityFunctionModel> GetInfoFromDB_config()
        {
            // Returns the full catalogue of function permissions from Authority/GetInfosDT_config,
            // one AuthorityFunctionModel per row, with no role name set. Its column names (ID, 类别,
            // 名称, 备注) differ from those of the role-scoped reads, so it uses its own map. Rows
            // read before an exception stay in the returned list.
            ObservableCollection<AuthorityFunctionModel> authorityFunctionList = new ObservableCollection<AuthorityFunctionModel>();
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                string jsonResult = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Authority/GetInfosDT_config");
                System.Collections.Hashtable hashtable = RequestHelper.StringToHashtable(jsonResult);
                if (hashtable["a"].ToString() == "1")
                {
                    DataTable dt = RequestHelper.StringToDataTable(hashtable["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        AuthorityFunctionModel authorityFunctionModel = new AuthorityFunctionModel();

                        Hashtable valueList = new Hashtable
                        {
                             {"ID", "FunctionID"},
                             {"类别", "FunctionType"},
                             {"名称", "FunctionName"},
                             {"备注", "FunctionDesc"}
                        };
                        foreach (DictionaryEntry entry in valueList)
                        {
                            string fieldValue = dt.Rows[i][entry.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(entry.Value.ToString(), fieldValue, authorityFunctionModel);
                        }
                        authorityFunctionList.Add(authorityFunctionModel);
                    }
                }
                else
                {
                    TipHelper.ts(hashtable["b"].ToString());
                }
            }
            catch (Exception err)
            {
                LogHelper.CreateLog("从数据库获取信息失败", err);
            }
            return authorityFunctionList;
        }

        /// <summary>
        /// 根据职位名称查询其名下所有功能权限！
        /// </summary>
        /// <param name="positon"></param>
        /// <returns></returns>
        public static ObservableCollection<AuthorityFunctionModel> GetInfoFromDB_function(string positon)
        {
            // Fetches the functions granted to the role name sent as 角色名称, passing the positon
            // text unchanged. Failure handling matches the other reads: a refusal shows "b" and
            // yields an empty list, and an exception keeps the rows already read.
            ObservableCollection<AuthorityFunctionModel> authorityFunctionList = new ObservableCollection<AuthorityFunctionModel>();
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("角色名称", positon);
                string jsonResult = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Authority/GetInfosDT_function");
                System.Collections.Hashtable hashtable = RequestHelper.StringToHashtable(jsonResult);
                if (hashtable["a"].ToString() == "1")
                {
                    DataTable dt = RequestHelper.StringToDataTable(hashtable["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        AuthorityFunctionModel authorityFunctionModel = new AuthorityFunctionModel();
                        Hashtable valueList = new Hashtable
                            {
                                {"功能权限ID", "FunctionID"},
                                {"功能类别", "FunctionType"},
                                {"功能名称", "FunctionName"},
                                {"功能备注", "FunctionDesc"}
                            };
                        foreach (DictionaryEntry entry in valueList)
                        {
                            string fieldValue = dt.Rows[i][entry.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(entry.Value.ToString(), fieldValue, authorityFunctionModel);
                        }
                        authorityFunctionList.Add(authorityFunctionModel);
                    }
                }
                else
                {
                    TipHelper.ts(hashtable["b"].ToString());
                }
            }
            catch (Exception err)
            {
                LogHelper.CreateLog("从数据库获取信息失败", err);
            }
            return authorityFunctionList;
        }

        /// <summary>
        /// 判断是否拥有功能权限ID
        /// </summary>
        /// <param name="functionID"></param>
        /// <param name="describe"></param>
        /// <returns></returns>
        public static bool ValidateAuthority(long functionID, string describe)
        {
            // Looks for the ID in the current employee's authority list by comparing string forms,
            // skipping null entries. For example, functionID 12 matches an entry whose FunctionID
            // prints as "12". With no current employee or no list, the check fails. The describe
            // text is prompted only on failure, and only when it is non-empty.
            if (EmployeeHelper.CurrentEmployee != null && EmployeeHelper.CurrentEmployee.AuthorityList != null)
            {
                string id = functionID.ToString();
                int count = EmployeeHelper.CurrentEmployee.AuthorityList.Count(p => p != null && p.FunctionID.ToString() == id);
                if (count > 0)
                {
                    return true;
                }
            }
            if (!string.IsNullOrEmpty(describe))
            {
                AppPromptHelper.Prompt(describe);
            }
            return false;
        }

        /// <summary>
        /// 判断是否拥有功能权限
        /// </summary>
        /// <param name="functionName">功能权限名称</param>
        /// <param name="describe">描述信息</param>
        /// <returns></returns>
        public static bool ValidateAuthority(string functionName, string describe = "权限不足，请联系管理员！")
        {
            // Matches by FunctionName instead of ID. The default describe shows the standard
            // insufficient-permission text. Passing null or empty, as ValidateAuthorityNoPrompt
            // does, makes the check silent.
            if (EmployeeHelper.CurrentEmployee != null && EmployeeHelper.CurrentEmployee.AuthorityList != null)
            {
                int count = EmployeeHelper.CurrentEmployee.AuthorityList.Count(p => p.FunctionName.ToString() == functionName);
                if (count > 0)
                {
                    return true;
                }
            }
            if (!string.IsNullOrEmpty(describe))
            {
                AppPromptHelper.Prompt(describe);
            }
            return false;
        }

        /// <summary>
        /// 判断是否拥有功能权限，但是不弹窗提示没有权限
        /// </summary>
        /// <param name="functionName"></param>
        /// <returns></returns>
        public static bool ValidateAuthorityNoPrompt(string functionName)
        {
            return ValidateAuthority(functionName, null);
        }



        /// <summary>
        ///检验是否有权限操作，all管理所有，specified管本人
        /// </summary>
        /// <param name="all">管理所有的权限</param>
        /// <param name="specified">管理本人的权限</param>
        /// <param name="doctorID">数据所有者ID</param>
        /// <returns></returns>
        public static bool ValidateAllOrSpecified(string all, string specified, string doctorID)
        {
            // Grants access when the employee holds the all permission, or holds the specified
            // permission and doctorID equals the current employee ID's string form. For example,
            // without all but with specified, doctorID "7" passes when the current ID prints as
            // "7", and doctorID "8" fails. Both inner checks are silent, so at most one prompt,
            // PromptWithNoAuthority, is shown. An exception is logged and counts as a failure.
            bool isPassed = false;
            try
            {
                // The || short-circuits, so the specified check and the employee-ID lookup run
                // only when the all permission is missing.
                isPassed = ValidateAuthorityNoPrompt(all) || (ValidateAuthorityNoPrompt(specified) && doctorID == EmployeeHelper.GetCurrentEmployeeID().ToString());
            }
            catch (Exception err)
            {
                LogHelper.CreateLog("判断权限出错", err);
            }
            if (!isPassed)
            {
                AppPromptHelper.PromptWithNoAuthority();
            }

            return isPassed;
        }

        /// <summary>
        ///检验是否有权限操作，all管理所有，specified管本人
        /// </summary>
        /// <param name="all">管理所有的权限</param>
        /// <param name="specified">管理本人的权限</param>
        /// <returns></returns>
        public static bool ValidateAllOrSpecified(string all, string specified)
        {
            // Unlike the three-argument overload, holding specified alone is enough here, and no
            // owner ID is compared.
            bool isPassed = false;
            try
            {
                isPassed = ValidateAuthorityNoPrompt(all) || ValidateAuthorityNoPrompt(specified);
            }
            catch (Exception err)
            {
                LogHelper.CreateLog("判断权限出错", err);
            }
            if (!isPassed)
            {
                AppPromptHelper.PromptWithNoAuthority();
            }

            return isPassed;
        }

        /// <summary>
        ///检验是否有权限操作，all管理所有，specified管本人，
        /// </summary>
        /// <param name="all">管理所有的权限</param>
        /// <param name="specified">管理本人的权限</param>
        /// <returns></returns>
        public static bool ValidateAllOrSpecifiedWithNoPrompt(string all, string specified)
        {
            // Runs the same test as the two-argument ValidateAllOrSpecified but never prompts,
            // which leaves any message to the caller.
            bool isPassed = false;
            try
            {
                isPassed = ValidateAuthorityNoPrompt(all) || ValidateAuthorityNoPrompt(specified);
            }
            catch (Exception err)
            {
                LogHelper.CreateLog("判断权限出错", err);
            }
            return isPassed;
        }

        /// <summary>
        /// 获取权限序号
        /// </summary>
        /// <param name="all"></param>
        /// <param name="specified"></param>
        /// <returns></returns>
        public static string ValidateQuery(string all, string specified)
        {
            // Returns a three-way result as a string: null when the all permission is held, the
            // current employee ID as text when only specified is held, and the literal "false"
            // otherwise. Callers must tell null, "false" and an ID apart. No prompt is shown in
            // any case.
            if (ValidateAuthorityNoPrompt(all))
            {
                return null;
            }
            else if (ValidateAuthorityNoPrompt(specified))
            {
                return EmployeeHelper.GetCurrentEmployeeID().ToString();
            }
            else
            {
                return "false";
            }
        }


        /// <summary>
        /// 从数据库中获取角色列表
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<string> GetRoleListFromDB()
        {
            // 院长 is added first, before the request, so it is present even when the server refuses
            // or the call throws. It is also the role that Update accepts without a request. Names
            // from the server are appended in row order with no duplicate check.
            ObservableCollection<string> authorityRoleModelList = new ObservableCollection<string>();
            authorityRoleModelList.Add("院长");
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                string jsonResult = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Authority/GetRoleList");
                System.Collections.Hashtable hashtable = RequestHelper.StringToHashtable(jsonResult);
                if (hashtable["a"].ToString() == "1")
                {
                    DataTable dt = RequestHelper.StringToDataTable(hashtable["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        authorityRoleModelList.Add(dt.Rows[i]["角色名称"].ToString());
                    }
                }
                else
                {
                    TipHelper.ts(hashtable["b"].ToString());
                }
            }
            catch (Exception err)
            {
                LogHelper.CreateLog("从数据库获取信息失败", err);
            }
            return authorityRoleModelList;
        }

    }
}
