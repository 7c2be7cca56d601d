/*
 * Client-side data access for case templates. Each method builds a parameter list through
 * RequestHelper and posts it to a CaseTemplate endpoint through ReqAndResHelper. It then reads a
 * JSON reply whose "a" field is "1" on success and whose "b" field holds either the payload or an
 * error text, which PopupHelper shows. Server field names and model properties are paired in a
 * Hashtable of Chinese field name to property name, read or written by reflection. Every write
 * first checks the 配置病例模板 permission and returns its failure value without contacting the server
 * if the check fails, and every exception is logged and turned into that same failure value.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using OralSystem.Models;
using so;

namespace OralSystem.Helpers
{
    /// <summary>
    /// Has only static methods and no fields of its own.
    /// </summary>
    internal class CaseTemplateConfigHelper
    {
        /// <summary>
        /// Deletes one template, whose ID is sent as 模板ID. It returns true only when the reply has
        /// "a" = "1". A rejection shows the server's "b" text and returns false. An exception is
        /// logged and also yields false; this includes a reply with no "a" key, whose null value
        /// fails on ToString.
        /// </summary>
        public static bool DeleteDataFromDB_Info(string caseEncode)
        {
            if (!AuthorityHelper.ValidateAuthority("配置病例模板", "权限不足，请联系管理员！")) { return false; }//Tag=CaseDataAccessHelper#Authorize=Password8
            bool flag = false;
            //删除数据
            try
            {
                // The order matters: InitParamList starts the list, then Token and the other
                // parameters are added, and only after the last addition does
                // ChangeParamListToHashtable turn the list into the request body.
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);//验证
                RequestHelper.AddParamToList("模板ID", caseEncode);
                string res = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), @"CaseTemplate/Delete");//请求
                Hashtable ht = JsonHelper.StringToHashtable(res);//处理
                if (ht["a"].ToString() == "1")
                {
                    return true;
                }
                else
                {
                    PopupHelper.PromptAlert(ht["b"].ToString());return false;//失败返回false
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("删除失败", ex);
            }
            return flag;
        }

        /// <summary>
        /// Sends a new template and returns the key the server assigns, taken from "b" on success.
        /// Every failure path returns string.Empty, so callers can test the result with
        /// string.IsNullOrEmpty. 模板ID is left out of this map because the key comes back from the
        /// server.
        /// </summary>
        public static string InsertDataToDB_Info(CaseTemplateConfigModel data)
        {
            if (!AuthorityHelper.ValidateAuthority("配置病例模板", "权限不足，请联系管理员！")) { return string.Empty; }//Tag=CaseDataAccessHelper#Authorize=Password8
            //插入数据
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);//验证
                //初始化hashtable，赋予键值对
                Hashtable hashtable = new Hashtable
                {
                    {"一级类型","OneType" },
                    {"二级类型","TwoType" },
                    {"模板名称","TemplateName" },
                    {"主诉","Description" },
                    {"现病史","SicknessHistory_Now" },
                    {"既往史","SicknessHistory_Previous" },
                    {"检查","Examination" },
                    {"辅助检查","AuxiliaryExamination" },
                    {"诊断","Diagnose" },
                    {"治疗方案","TreatmentProtocols" },
                    {"治疗","Treatment" },
                    {"医嘱","DoctorAdvice" },
                    {"备注","Remark" }
                };
                // A Hashtable enumerates in hash order, not in the order written above, so
                // parameters reach the list in an unspecified order, though each server name stays
                // paired with its own value. The property names here are only checked when
                // GetModelValue runs, not by the compiler.
                foreach (DictionaryEntry de in hashtable)
                {
                    string iStr = ReflectHelper.GetModelValue(de.Value.ToString(), data);//通过属性名来获取值
                    RequestHelper.AddParamToList(de.Key.ToString(), iStr);
                }
                string res = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), @"CaseTemplate/Insert");//请求
                Hashtable ht = JsonHelper.StringToHashtable(res);//处理
                if (ht["a"].ToString() == "1")
                {
                    return ht["b"].ToString();//成功返回主键
                }
                else
                {
                    PopupHelper.PromptAlert(ht["b"].ToString());return string.Empty;//失败返回空
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库插入记录失败", ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Loads every template, with no permission check, into an ObservableCollection for
        /// binding. On a rejected reply the server text is shown and an empty collection is
        /// returned. On an exception, such as a column missing from the table, the collection holds
        /// only the rows converted before the failure.
        /// </summary>
        public static ObservableCollection<CaseTemplateConfigModel> GetDataListFromDB()
        {
            ObservableCollection<CaseTemplateConfigModel> ocListData = new ObservableCollection<CaseTemplateConfigModel>();
            #region 从数据库获取信息
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);//验证
                string res = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), @"CaseTemplate/GetInfosDT");//请求
                Hashtable ht = RequestHelper.StringToHashtable(res);//处理
                if (ht["a"].ToString() == "1")
                {
                    // The payload in "b" is itself a JSON string, so it is parsed a second time,
                    // into a DataTable.
                    DataTable dt = RequestHelper.StringToDataTable(ht["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        CaseTemplateConfigModel data = new CaseTemplateConfigModel();
                        // The map is rebuilt for each row. Unlike the insert map it includes 模板ID,
                        // so each loaded model carries the key that later update and delete calls
                        // send.
                        Hashtable hashtable = new Hashtable
                        {
                            {"模板ID","TemplateID" },
                            {"一级类型","OneType" },
                            {"二级类型","TwoType" },
                            {"模板名称","TemplateName" },
                            {"主诉","Description" },
                            {"现病史","SicknessHistory_Now" },
                            {"既往史","SicknessHistory_Previous" },
                            {"检查","Examination" },
                            {"辅助检查","AuxiliaryExamination" },
                            {"诊断","Diagnose" },
                            {"治疗方案","TreatmentProtocols" },
                            {"治疗","Treatment" },
                            {"医嘱","DoctorAdvice" },
                            {"备注","Remark" }
                        };
                        foreach (DictionaryEntry de in hashtable)
                        {
                            // Each cell goes through ToString, so a DBNull cell becomes an empty
                            // string before SetModelValue writes it.
                            string iStr = dt.Rows[i][de.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(de.Value.ToString(), iStr, data);
                        }
                        ocListData.Add(data);
                        // IsChanged is cleared only after every field is filled, so a template
                        // fresh from the server starts out unchanged.
                        data.IsChanged = false;
                    }
                }
                else
                {
                    PopupHelper.PromptAlert(ht["b"].ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取信息失败", ex);
            }
            #endregion
            return ocListData;
        }
        
        /// <summary>
        /// Sends the full template, 模板ID included, to CaseTemplate/Update. It returns true only on
        /// "a" = "1"; otherwise it shows the server text, or logs the exception, and returns false.
        /// </summary>
        public static bool UpdateDataToDB_Info(CaseTemplateConfigModel data)
        {
            if (!AuthorityHelper.ValidateAuthority("配置病例模板", "权限不足，请联系管理员！")) { return false; }//Tag=CaseDataAccessHelper#Authorize=Password8
            //数值修改
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);//验证
                //初始化hashtable，赋予键值对
                Hashtable hashtable = new Hashtable
                {
                    {"模板ID","TemplateID" },
                    {"一级类型","OneType" },
                    {"二级类型","TwoType" },
                    {"模板名称","TemplateName" },
                    {"主诉","Description" },
                    {"现病史","SicknessHistory_Now" },
                    {"既往史","SicknessHistory_Previous" },
                    {"检查","Examination" },
                    {"辅助检查","AuxiliaryExamination" },
                    {"诊断","Diagnose" },
                    {"治疗方案","TreatmentProtocols" },
                    {"治疗","Treatment" },
                    {"医嘱","DoctorAdvice" },
                    {"备注","Remark" }
                };
                foreach (DictionaryEntry de in hashtable)
                {
                    string iStr = ReflectHelper.GetModelValue(de.Value.ToString(), data);//通过属性名来获取值
                    RequestHelper.AddParamToList(de.Key.ToString(), iStr);
                }
                string res = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), @"CaseTemplate/Update");//请求
                Hashtable ht = JsonHelper.StringToHashtable(res);//处理
                if (ht["a"].ToString() == "1")
                {
                    return true;//成功返回true
                }
                else
                {
                    PopupHelper.PromptAlert(ht["b"].ToString());return false;//失败返回false
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("更新失败", ex);
            }
            return false;
        }

        /// <summary>
        /// Uses the same fields and permission check as UpdateDataToDB_Info but posts to
        /// CaseTemplate/InsertOrUpdate. Unlike InsertDataToDB_Info it returns only a bool, so no
        /// newly assigned key reaches the caller.
        /// </summary>
        public static bool UpdateOrInsert(CaseTemplateConfigModel data)
        {
            if (!AuthorityHelper.ValidateAuthority("配置病例模板", "权限不足，请联系管理员！")) { return false; }//Tag=CaseDataAccessHelper#Authorize=Password8
            //数值修改
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);//验证
                //初始化hashtable，赋予键值对
                Hashtable hashtable = new Hashtable
                {
                    {"模板ID","TemplateID" },
                    {"一级类型","OneType" },
                    {"二级类型","TwoType" },
                    {"模板名称","TemplateName" },
                    {"主诉","Description" },
                    {"现病史","SicknessHistory_Now" },
                    {"既往史","SicknessHistory_Previous" },
                    {"检查","Examination" },
                    {"辅助检查","AuxiliaryExamination" },
                    {"诊断","Diagnose" },
                    {"治疗方案","TreatmentProtocols" },
                    {"治疗","Treatment" },
                    {"医嘱","DoctorAdvice" },
                    {"备注","Remark" }
                };
                foreach (DictionaryEntry de in hashtable)
                {
                    string iStr = ReflectHelper.GetModelValue(de.Value.ToString(), data);//通过属性名来获取值
                    RequestHelper.AddParamToList(de.Key.ToString(), iStr);
                }
                string res = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), @"CaseTemplate/InsertOrUpdate");//请求
                Hashtable ht = JsonHelper.StringToHashtable(res);//处理
                if (ht["a"].ToString() == "1")
                {
                    return true;//成功返回true
                }
                else
                {
                    PopupHelper.PromptAlert(ht["b"].ToString());return false;//失败返回false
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
