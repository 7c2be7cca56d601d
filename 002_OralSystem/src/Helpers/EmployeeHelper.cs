/*
 * Holds the logged-in employee and loads, saves and deletes employee records through the remote
 * service, then filters them into the selection lists the screens use. CreateCurrentUser fills the
 * static CurrentEmployee, which GetCurrentEmployeeID, Delete and the self-only list methods read
 * later, so it has to run before those give user-specific results. GetInfoList is the single
 * reader. The name and employee list builders call it and keep employees whose Position is in a
 * fixed role list, after adding a "全部" (query) or "请选择" (selection) placeholder at the front.
 * Requests use RequestHelper's shared parameter list and treat a reply "a" of "1" as success.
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
    public class EmployeeHelper
    {
        #region 当前操作用户
        /// <summary>
        /// Process-wide logged-in user; null until CreateCurrentUser runs.
        /// </summary>
        public static EmployeeModel CurrentEmployee { get; set; }

        /// <summary>
        /// Returns 0.0 when no one is logged in, which is the same ID the placeholder employees
        /// use.
        /// </summary>
        public static double GetCurrentEmployeeID()
        {
            if (CurrentEmployee != null)
            {
                return CurrentEmployee.ID;
            }
            return 0.0;
        }
        #endregion

        /// <summary>
        /// Placeholder for selection controls; ID 0.0 marks that no real employee is chosen.
        /// </summary>
        public static EmployeeModel GetInitSelectedEmployee()
        {
            return new EmployeeModel()
            {
                Name = "请选择",
                ID = 0.0
            };
        }

        /// <summary>
        /// Placeholder for query filters. Its ID 0.0 is sent as "0", which GetDataListFromDB_All in
        /// the disposal helper treats as no doctor filter.
        /// </summary>
        public static EmployeeModel GetInitQueryEmployee()
        {
            return new EmployeeModel()
            {
                Name = "全部",
                ID = 0.0
            };
        }

        //当前用户信息
        public static void CreateCurrentUser(Hashtable userInfoHT)
        {
            // CurrentEmployee is replaced before mapping. If an exception occurs midway, it stays
            // set to a partly filled model rather than the previous user.
            try
            {
                CurrentEmployee = new EmployeeModel();
                Hashtable typeHT = new Hashtable()
                {
                    {"ID","ID"},
                    {"姓名","Name"},
                    {"年龄","Age"},
                    {"性别","Sex"},
                    {"联系电话","Phone"},
                    {"电子邮箱","Email"},
                    {"QQ号","QQ"},
                    {"职位","Position"},
                    {"账号","Account"},
                    {"密码","PassWord"},
                    {"权限角色","RoleName"}
                };
                foreach (DictionaryEntry entry in typeHT)
                {
                    // Keys that are missing from the login data, or that hold null, are skipped
                    // and leave the property at its default.
                    if (userInfoHT[entry.Key] != null)
                    {
                        string columnValue = userInfoHT[entry.Key].ToString();
                        ReflectHelper.SetModelValue(entry.Value.ToString(), columnValue, CurrentEmployee);
                    }
                }

                // The authority list is loaded from the position name only when a position was
                // provided; otherwise AuthorityList is not assigned here.
                if (!String.IsNullOrEmpty(CurrentEmployee.Position))
                {
                    CurrentEmployee.AuthorityList = AuthorityHelper.GetInfoFromDB_function(CurrentEmployee.Position);
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("获取当前用户信息失败", ex);
            }
        }

        /// <summary>
        /// Builds a placeholder followed by the employees whose Position exactly equals position.
        /// GetInfoList(null) runs with the permission check, so a user without the view-employee
        /// permission gets only the placeholder. The placeholders here are given a Name only.
        /// </summary>
        public static ObservableCollection<EmployeeModel> GetEmployeeListFromDB(bool isQuery, string position)
        {
            ObservableCollection<EmployeeModel> employeeList = new ObservableCollection<EmployeeModel>();
            if (isQuery)
            {
                employeeList.Add(new EmployeeModel() { Name = "全部" });
            }
            else
            {
                employeeList.Add(new EmployeeModel() { Name = "请选择" });
            }

            ObservableCollection<EmployeeModel> allEmployeeList = GetInfoList(null);
            foreach (EmployeeModel employee in allEmployeeList)
            {
                if (employee.Position == position)
                {
                    employeeList.Add(employee);
                }
            }

            return employeeList;
        }

        #region 从数据库获取员工信息
        public static ObservableCollection<EmployeeModel> GetInfoList()
        {
            return GetInfoList(null);
        }

        /// <summary>
        /// Fetches employees, filtered by name when one is given. Passing needValidation as false
        /// skips the permission check, and the name and list builders below rely on this. A failed
        /// check returns an empty list without sending a request.
        /// </summary>
        public static ObservableCollection<EmployeeModel> GetInfoList(string name, bool needValidation = true)
        {
            ObservableCollection<EmployeeModel> employeeList = new ObservableCollection<EmployeeModel>();

            if (needValidation)
            {
                if (!AuthorityHelper.ValidateAuthority("查看员工信息", "权限不足，请联系管理员！"))
                {
                    return employeeList;
                }
            }

            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("姓名", name);

                string jsonStr = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Employee/GetInfosDT");
                Hashtable jsonHT = RequestHelper.StringToHashtable(jsonStr);
                if (jsonHT["a"].ToString() == "1")
                {
                    DataTable dataSource = RequestHelper.StringToDataTable(jsonHT["b"].ToString());

                    for (int i = 0; i < dataSource.Rows.Count; i++)
                    {
                        // ModelNum numbers rows from 1 in server order, so the third row gets 3.
                        EmployeeModel newEmployee = new EmployeeModel() { ModelNum = i + 1 };
                        // No 职位 column is read. Position is copied from RoleName after the map, so
                        // role and position hold the same value for every loaded employee.
                        Hashtable typeHT = new Hashtable()
                        {
                            {"ID","ID"},
                            {"姓名","Name"},
                            {"年龄","Age"},
                            {"性别","Sex"},
                            {"联系电话","Phone"},
                            {"电子邮箱","Email"},
                            {"QQ号","QQ"},
                            {"账号","Account"},
                            {"密码","PassWord"},
                            {"权限角色","RoleName"}
                        };
                        foreach (DictionaryEntry entry in typeHT)
                        {
                            string columnValue = dataSource.Rows[i][entry.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(entry.Value.ToString(), columnValue, newEmployee);
                        }
                        newEmployee.Position = newEmployee.RoleName;
                        // Set last, after the property writes above, so each loaded employee
                        // starts marked as unchanged.
                        newEmployee.IsChanged = false;

                        employeeList.Add(newEmployee);
                    }
                }
                else
                {
                    AppPromptHelper.ts(jsonHT["b"].ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("查询失败", ex);
            }
            return employeeList;
        }
        #endregion

        /// <summary>
        /// Deletes one employee by ID after three checks in order: the delete permission, a refusal
        /// to delete the logged-in account, and user confirmation. If any check fails, the method
        /// returns false without sending a request.
        /// </summary>
        public static bool Delete(string id)
        {
            if (!AuthorityHelper.ValidateAuthority("删除员工信息", "权限不足，请联系管理员！"))
            {
                return false;
            }

            // The current ID is a double, so an ID of 7.0 compares as "7". With no logged-in user
            // the current ID is "0", so id "0" stops here with the current-account prompt instead
            // of reaching the "0" branch below.
            if (id == GetCurrentEmployeeID().ToString())
            {
                AppPromptHelper.Prompt("无法删除当前登录的账号。");
                return false;
            }

            if (!AppPromptHelper.PromptWithReturn_delete())
            {
                return false;
            }

            // ID "0" is the ID InsertOrUpdate treats as new. After confirmation, such an employee
            // is reported as deleted without contacting the server.
            if (id == "0")
            {
                return true;
            }

            bool ret = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("ID", id);

                string jsonStr = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Employee/Delete");
                Hashtable jsonHT = JsonHelper.StringToHashtable(jsonStr);
                // Unlike the other calls, this one prompts on both success and failure with fixed
                // texts, and it does not show the server's "b" message.
                if (jsonHT["a"].ToString() == "1")
                {
                    ret = true;
                    AppPromptHelper.Prompt("删除成功");
                }
                else
                {
                    ret = false;
                    AppPromptHelper.Prompt("删除失败");
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("删除失败", ex);
            }
            return ret;
        }

        #region 保存或更新员工信息到数据库
        /// <summary>
        /// Saves one employee. ID 0 requires the add permission and any other ID requires the edit
        /// permission. A failed reply returns false with no prompt. Exceptions, including any from
        /// the permission check inside the try, are logged and return false.
        /// </summary>
        public static bool InsertOrUpdate(EmployeeModel data)
        {
            try
            {
                if (!AuthorityHelper.ValidateAuthority(data.ID == 0 ? "新增员工信息" : "修改员工信息", "权限不足，请联系管理员！"))
                {
                    return false;
                }

                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);

                // 职位 and 权限角色 are both filled from RoleName, which keeps the position the server
                // receives equal to the role; GetInfoList sets Position the same way.
                Hashtable typeHT = new Hashtable()
                {
                    {"ID","ID"},
                    {"姓名","Name"},
                    {"年龄","Age"},
                    {"性别","Sex"},
                    {"联系电话","Phone"},
                    {"电子邮箱","Email"},
                    {"QQ号","QQ"},
                    {"职位","RoleName"},
                    {"账号","Account"},
                    {"密码","PassWord"},
                    {"权限角色","RoleName"}
                };
                foreach (DictionaryEntry entry in typeHT)
                {
                    string modelValue = ReflectHelper.GetModelValue(entry.Value.ToString(), data);
                    RequestHelper.AddParamToList(entry.Key.ToString(), modelValue);
                }

                string jsonStr = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Employee/InsertOrUpdate");
                Hashtable jsonHT = JsonHelper.StringToHashtable(jsonStr);
                if (jsonHT["a"].ToString() == "1")
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库插入记录失败", ex);
                return false;
            }
        }
        #endregion

        #region 修改员工密码

        /// <summary>
        /// Sends only the account and password to the password endpoint. A null model returns false
        /// without a request, and a failed reply returns false without prompting.
        /// </summary>
        public static bool SetNewPassword(EmployeeModel data)
        {
            try
            {
                if (data == null)
                {
                    return false;
                }

                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);

                Hashtable typeHT = new Hashtable()
                {
                    {"账号","Account"},
                    {"密码","PassWord"}
                };
                foreach (DictionaryEntry entry in typeHT)
                {
                    string modelValue = ReflectHelper.GetModelValue(entry.Value.ToString(), data);
                    RequestHelper.AddParamToList(entry.Key.ToString(), modelValue);
                }

                string jsonStr = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Employee/SetNewPassword");
                Hashtable jsonHT = JsonHelper.StringToHashtable(jsonStr);
                if (jsonHT["a"].ToString() == "1")
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库插入记录失败", ex);
                return false;
            }
        }
        #endregion

        #region 获取特定职业的员工name列表


        /// <summary>
        /// The doctor list includes the director role "院长", as every role list in this region does.
        /// </summary>
        public static ObservableCollection<string> GetDoctorNameList(bool isQuery)//提供医生名单（是否仅用于查询）
        {
            List<string> positionList = new List<string>() { "院长", "医生" };

            return GetNameList(isQuery, positionList);
        }
        /// <summary>
        /// Returns names only, with the placeholder first, and skips employees whose name is empty.
        /// GetInfoList runs with needValidation false, so these lists load even for users without
        /// the view-employee permission.
        /// </summary>
        private static ObservableCollection<string> GetNameList(bool isQuery, List<string> positionList)
        {
            ObservableCollection<string> nameList = new ObservableCollection<string>();
            if (isQuery)
            {
                nameList.Add("全部");
            }
            else
            {
                nameList.Add("请选择");
            }

            ObservableCollection<EmployeeModel> employeeList = GetInfoList(null, false);
            foreach (EmployeeModel employee in employeeList)
            {
                // Only names are kept, so two employees with the same name both appear and cannot
                // be told apart in the result.
                if (positionList.Contains(employee.Position) && !String.IsNullOrEmpty(employee.Name))
                {
                    nameList.Add(employee.Name);
                }
            }

            return nameList;
        }

        /// <summary>
        /// Works like GetNameList but keeps the EmployeeModel objects. A null isQuery adds no
        /// placeholder, true adds "全部" and false adds "请选择", both with ID 0.0. needValidation
        /// defaults to false.
        /// </summary>
        private static ObservableCollection<EmployeeModel> GetEmployeeList(bool? isQuery, List<string> positionList, bool needValidation = false)
        {
            ObservableCollection<EmployeeModel> employeeList = new ObservableCollection<EmployeeModel>();
            if (isQuery != null)
            {
                if ((bool)isQuery)
                {
                    employeeList.Add(new EmployeeModel() { Name = "全部", ID = 0.0 });
                }
                else
                {
                    employeeList.Add(new EmployeeModel() { Name = "请选择", ID = 0.0 });
                }
            }
            

            ObservableCollection<EmployeeModel> allEmployeeList = GetInfoList(null, needValidation);
            foreach (EmployeeModel employee in allEmployeeList)
            {
                if (positionList.Contains(employee.Position) && !String.IsNullOrEmpty(employee.Name))
                {
                    employeeList.Add(employee);
                }
            }

            return employeeList;
        }

        public static ObservableCollection<string> GetCashierNameList(bool isQuery)//提供会计名单（是否仅用于查询）
        {
            List<string> positionList = new List<string>() { "院长", "会计" };

            return GetNameList(isQuery, positionList);
        }

        public static ObservableCollection<string> GetNurseNameList(bool isQuery)//提供护士名单（是否仅用于查询）
        {
            List<string> positionList = new List<string>() { "院长", "护士" };

            return GetNameList(isQuery, positionList);
        }

        public static ObservableCollection<string> GetRevisitExecutorNameList(bool isQuery)//提供回访执行人名单（是否仅用于查询）
        {
            List<string> positionList = new List<string>() { "院长", "护士", "医生" };

            return GetNameList(isQuery, positionList);
        }

        public static ObservableCollection<string> GetWareHouseManagerNameList(bool isQuery)//提供仓库管理人名单（是否仅用于查询）
        {
            List<string> positionList = new List<string>() { "院长", "医生", "仓管" };

            return GetNameList(isQuery, positionList);
        }

        public static ObservableCollection<string> GetWareHouseReceiverNameList(bool isQuery)//提供物资接收人名单（是否仅用于查询）
        {
            List<string> positionList = new List<string>() { "院长", "医生", "护士" };

            return GetNameList(isQuery, positionList);
        }
        #endregion

        #region 获取特定角色的员工list（ID + Name）

        /// <summary>
        /// With isSelf set and a user logged in, returns just that user if their position is one of
        /// the doctor roles, otherwise an empty list, and never adds a placeholder. If isSelf is
        /// set but no one is logged in, it falls through to the full filtered list with its
        /// placeholder.
        /// </summary>
        public static ObservableCollection<EmployeeModel> GetDoctorList(bool isQuery, bool isSelf = false)//提供医生名单（是否仅用于查询）
        {
            List<string> positionList = new List<string>() { "院长", "医生" };
            ObservableCollection<EmployeeModel> doctorList = new ObservableCollection<EmployeeModel>();

            try
            {
                if (isSelf && CurrentEmployee != null)
                {
                    if (positionList.Contains(CurrentEmployee.Position))
                    {
                        doctorList.Add(CurrentEmployee);
                    }
                }
                else
                {
                    return GetEmployeeList(isQuery, positionList);
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("获取医生列表出错", ex);
            }
            return doctorList;
        }

        /// <summary>
        /// The bool? parameter lets callers pass null to get cashiers with no placeholder entry.
        /// </summary>
        public static ObservableCollection<EmployeeModel> GetCashierList(bool? isQuery, bool needValidation = false)
        {
            List<string> positionList = new List<string>() { "院长", "会计" };

            return GetEmployeeList(isQuery, positionList, needValidation);
        }

        /// <summary>
        /// Nurse roles plus the director; permission checking stays off unless the caller asks for
        /// it.
        /// </summary>
        public static ObservableCollection<EmployeeModel> GetNurseList(bool isQuery, bool needValidation = false)
        {
            List<string> positionList = new List<string>() { "院长", "护士" };

            return GetEmployeeList(isQuery, positionList, needValidation);
        }

        /// <summary>
        /// Uses the same self-or-everyone logic as GetDoctorList, over the director, nurse and
        /// doctor roles.
        /// </summary>
        public static ObservableCollection<EmployeeModel> GetRevisitExecutorList(bool isQuery, bool isSelf = false)//提供回访执行人名单（是否仅用于查询）
        {
            List<string> positionList = new List<string>() { "院长", "护士", "医生" };
            ObservableCollection<EmployeeModel> employeeList = new ObservableCollection<EmployeeModel>();

            try
            {
                if (isSelf && CurrentEmployee != null)
                {
                    if (positionList.Contains(CurrentEmployee.Position))
                    {
                        employeeList.Add(CurrentEmployee);
                    }
                }
                else
                {
                    return GetEmployeeList(isQuery, positionList);
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("获取医生列表出错", ex);
            }
            return employeeList;
        }
        #endregion
    }
}
