/*
 * Gives the client access to expense records and expense categories through the request helpers.
 * Reads go through QueryDataList_info, which flattens each row into an ExpendModel with nested
 * category and responsible-person models. QueryStatisticsByType returns one total per category.
 * Writes and deletes first check a permission with AuthorityHelper.ValidateAuthority and return
 * false without any request when it fails. The same column-to-property map is used in both
 * directions, rows into models and models back into request parameters, so the two copies need to
 * stay in step. Category reads and writes are passed on to BaseConfigHelper with an Expend
 * endpoint.
 */
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using OralSystem.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;


namespace OralSystem.Helpers
{
    class ExpendHelper
    {
        /// <summary>
        /// cashierID filters by ResponsiblePersonID; a value that is null, empty or "0" sends no
        /// filter.
        /// </summary>
        public static ObservableCollection<ExpendModel> QueryDataList_info(DateTime? startTime, DateTime? endTime,string cashierID = null)
        {
            ObservableCollection<ExpendModel> resList = new ObservableCollection<ExpendModel>();
            // Either of the two view permissions is enough. Without both, the empty list is
            // returned before any request is built.
            if (!AuthorityHelper.ValidateAuthorityNoPrompt("查看支出信息")
                && !AuthorityHelper.ValidateAuthorityNoPrompt("查看收费对账")
                )
            {
                return resList;
            }
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                if (startTime != null)
                {
                    RequestHelper.AddParamToList("StartDate", startTime.Value.ToString("yyyy-MM-dd"));
                }
                if (endTime != null)
                {
                    // The end date is shifted one day later here, while QueryStatisticsByType
                    // below sends it unshifted.
                    RequestHelper.AddParamToList("EndDate", endTime.Value.AddDays(1).ToString("yyyy-MM-dd"));
                }
                if (!string.IsNullOrEmpty(cashierID) && cashierID != "0")
                {
                    RequestHelper.AddParamToList("ResponsiblePersonID", cashierID);
                }

                string requestStr = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Expend/Query_info");
                Hashtable res = RequestHelper.StringToHashtable(requestStr);
                if (res["a"].ToString() == "1")     //如果成功获取到
                {
                    DataTable dt = RequestHelper.StringToDataTable(res["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        ExpendModel expend = new ExpendModel();
                        // The map covers only the plain fields, with the ID column read into
                        // ExpendID. Category and responsible person come from separate columns and
                        // are built as nested models below.
                        Hashtable propertyList = new Hashtable()    //DataTable列名，Model字段名
                        {
                            {"ID" ,"ExpendID" },
                            {"ExpendDate" ,"ExpendDate" },
                            {"Expend" ,"Expend" },
                            {"PayType" ,"PayType" },
                            {"Remark" ,"Remark" },
                        };
                        foreach (DictionaryEntry kv in propertyList)
                        {
                            string curVal = dt.Rows[i][kv.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(kv.Value.ToString(), curVal, expend);
                        }
                        expend.ExpendType = new ExpendTypeModel()
                        {
                            TypeName = dt.Rows[i]["ExpendType"].ToString(),
                            TypeID = DoubleHelper.ChangeObjToDouble(dt.Rows[i]["ExpendTypeID"]),
                        };
                        expend.ResponsiblePerson = new EmployeeModel()
                        {
                            Name = dt.Rows[i]["ResponsiblePerson"].ToString(),
                            ID = DoubleHelper.ChangeObjToDouble(dt.Rows[i]["ResponsiblePersonID"]),
                        };
                        // ExpendDate was first copied as raw text by the map and is normalized to
                        // a date string here.
                        expend.ExpendDate = DateTimeHelper.ChangeDTStrToDateStr(expend.ExpendDate);
                        // Cleared after every field is assigned, so the item enters the list
                        // marked as unchanged.
                        expend.IsChanged = false;
                        resList.Add(expend);
                    }
                }
                else
                {
                    MessageBox.Show(res["b"].ToString());
                }
            }
            catch (Exception e)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", e);
            }
            return resList;
        }
        /// <summary>
        /// Returns true only when the reply status is "1". A failed status gives false without any
        /// message, unlike the query methods.
        /// </summary>
        public static bool InsertOrUpdate_info(ExpendModel data)
        {
            //验证权限
            if(!AuthorityHelper.ValidateAuthority("编辑支出信息", "权限不足，请联系管理员！"))
            {
                return false;
            }
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                Hashtable propertyList = new Hashtable()    //DataTable列名，Model字段名
                {
                    {"ID" ,"ExpendID" },
                    {"ExpendDate" ,"ExpendDate" },
                    {"Expend" ,"Expend" },
                    {"PayType" ,"PayType" },
                    {"Remark" ,"Remark" },
                };
                // This is the query map run in reverse. Each property is read with
                // ReflectHelper.GetModelValue and sent under its column name, so ExpendID goes out
                // as ID.
                foreach (DictionaryEntry kv in propertyList)
                {
                    string curVal = ReflectHelper.GetModelValue(kv.Value.ToString(), data);
                    RequestHelper.AddParamToList(kv.Key.ToString(), curVal);
                }
                // ExpendType and ResponsiblePerson must both be set. If either is null these lines
                // throw, the exception is logged, and false is returned.
                RequestHelper.AddParamToList("ExpendTypeID", data.ExpendType.TypeID.ToString());
                RequestHelper.AddParamToList("ExpendType", data.ExpendType.TypeName);
                RequestHelper.AddParamToList("ResponsiblePerson", data.ResponsiblePerson.Name);
                RequestHelper.AddParamToList("ResponsiblePersonID", data.ResponsiblePerson.ID.ToString());

                string requestStr = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Expend/InsertOrUpdate_info");
                Hashtable res = JsonHelper.StringToHashtable(requestStr);
                if (res["a"].ToString() == "1")     //如果成功获取到
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                LogHelper.CreateLog("向数据库插入处置记录失败", e);
            }
            return false;
        }
        /// <summary>
        /// Checks the edit permission, then hands the id and endpoint to BaseDBHelper.Delete and
        /// returns its result as is.
        /// </summary>
        public static bool Delete_info(string id)
        {
            //验证权限
            if (!AuthorityHelper.ValidateAuthority("编辑支出信息", "权限不足，请联系管理员！"))
            {
                return false;
            }
            return BaseDBHelper.Delete(id, "Expend/Delete_info");
        }

        /// <summary>
        /// 查询支出类别
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<ExpendTypeModel> QueryDataList_expendType(bool? isQuery = null)
        {
            ObservableCollection<ExpendTypeModel> resList = new ObservableCollection<ExpendTypeModel>();
            // isQuery is passed on unchanged to BaseConfigHelper. Each returned base type is
            // copied into an ExpendTypeModel marked as unchanged.
            var expendTypeList = BaseConfigHelper.GetDataListFromDB_BaseType2("Expend/Query_expendType", isQuery);
            foreach (BaseTypeModel expendType in expendTypeList)
            {
                resList.Add(new ExpendTypeModel()
                {
                    TypeID = expendType.TypeID,
                    TypeName = expendType.TypeName,
                    IsChanged = false
                });
            }
            return resList;
        }

        /// <summary>
        /// 向数据库插入支出类别
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool InsertOrUpdate_expendType(ExpendTypeModel data)
        {
            //验证权限
            if (!AuthorityHelper.ValidateAuthority("配置支出类别", "权限不足，请联系管理员！"))
            {
                return false;
            }
            // Category writes and deletes need the 配置支出类别 permission, which is separate from the
            // 编辑支出信息 permission used for expense records.
            return BaseConfigHelper.InsertOrUpdate_BaseType(data, "Expend/InsertOrUpdate_expendType");
        }

        /// <summary>
        /// 从数据库删除支出类别
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool Delete_expendType(ExpendTypeModel data)
        {
            //验证权限
            if (!AuthorityHelper.ValidateAuthority("配置支出类别", "权限不足，请联系管理员！"))
            {
                return false;
            }
            return BaseConfigHelper.Delete_BaseType(data, "Expend/Delete_expendType");
        }
        //StatisByType按支出类别统计
        public static ObservableCollection<ExpendModel> QueryStatisticsByType(DateTime? startTime, DateTime? endTime)
        {
            // Builds one ExpendModel per category, setting only Expend (the category total) and
            // ExpendType. There is no permission check here, unlike QueryDataList_info.
            ObservableCollection<ExpendModel> resList = new ObservableCollection<ExpendModel>();
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                if (startTime != null)
                {
                    RequestHelper.AddParamToList("StartDate", startTime.Value.ToString("yyyy-MM-dd"));
                }
                if (endTime != null)
                {
                    // The end date is sent as chosen, without the one-day shift used by
                    // QueryDataList_info.
                    RequestHelper.AddParamToList("EndDate", endTime.Value.ToString("yyyy-MM-dd"));
                }

                string requestStr = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Expend/StatisByType");
                Hashtable res = RequestHelper.StringToHashtable(requestStr);
                if (res["a"].ToString() == "1")     //如果成功获取到
                {
                    DataTable dt = RequestHelper.StringToDataTable(res["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        ExpendModel expend = new ExpendModel();
                        // The TotalExpend text goes through ChangeStrToDouble, while ExpendTypeID
                        // is converted from the raw cell object.
                        expend.Expend = DoubleHelper.ChangeStrToDouble(dt.Rows[i]["TotalExpend"].ToString());
                        expend.ExpendType = new ExpendTypeModel()
                        {
                            TypeName = dt.Rows[i]["ExpendType"].ToString(),
                            TypeID = DoubleHelper.ChangeObjToDouble(dt.Rows[i]["ExpendTypeID"]),
                        };
                        resList.Add(expend);
                    }
                }
                else
                {
                    MessageBox.Show(res["b"].ToString());
                }
            }
            catch (Exception e)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", e);
            }
            return resList;
        }
    }
}
