/*
 * Client-side data access for outsourced processing orders and their per-tooth detail lines. Each
 * method builds a RequestHelper parameter list and posts it to a FactoryInfo or FactoryDetail
 * endpoint; a reply with "a" = "1" is success, and "b" carries the payload or an error text. An
 * order is identified by 外加工编号, and detail lines carry that code to tie them to their order;
 * InsertDataToDB_Info returns the code the server assigns. Order inserts and queries use the
 * current patient from PatientHelper, and the order query also sends a doctor value from
 * AuthorityHelper. Exceptions are logged and become the method's failure value.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using OralSystem.Models;
using so;

namespace OralSystem.Helpers
{
    internal class FactoryHelper
    {
        /// <summary>
        /// Nothing to initialize; every other member is static.
        /// </summary>
        public FactoryHelper()
        {
        }

        /// <summary>
        /// Adds one tooth line to an order. The model's FactoryEncode must already hold the order
        /// code, such as the key returned by InsertDataToDB_Info. Returns true on success, or false
        /// after showing the server text or logging an exception. No permission check runs before
        /// the request.
        /// </summary>
        public static bool InsertDataToDB_Detail(FactoryDetailModel data)
        {
            //插入数据
            try
            {
                // InitParamList must come before the additions so the request starts from a new
                // list, then Token and the mapped fields follow.
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);//验证
                //初始化hashtable，赋予键值对
                Hashtable hashtable = new Hashtable
                {
                    {"外加工编号","FactoryEncode" },
                    {"牙位编号","TeethPositionEncode" },
                    {"加工内容","Content" },
                    {"色号","ColorNum" },
                    {"备注","Remark" }
                };
                // Hashtable enumeration order is unspecified, so parameters are added in hash
                // order, each name still paired with its own property value.
                foreach (DictionaryEntry de in hashtable)
                {
                    string iStr = ReflectHelper.GetModelValue(de.Value.ToString(), data);//通过属性名来获取值
                    RequestHelper.AddParamToList(de.Key.ToString(), iStr);
                }
                string res = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), @"FactoryDetail/Insert");//请求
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
                LogHelper.CreateLog("向数据库插入处置记录失败", ex);
            }
            return false;
        }

        /// <summary>
        /// Sends the same five fields as an insert, to FactoryDetail/Update. A rejected reply
        /// returns false without showing the server text, unlike the other write methods here.
        /// </summary>
        public static bool UpdateDataToDB_Detail(FactoryDetailModel data)
        {
            //数值修改
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);//验证
                //初始化hashtable，赋予键值对
                Hashtable hashtable = new Hashtable
                {
                    {"外加工编号","FactoryEncode" },
                    {"牙位编号","TeethPositionEncode" },
                    {"加工内容","Content" },
                    {"色号","ColorNum" },
                    {"备注","Remark" }
                };
                foreach (DictionaryEntry de in hashtable)
                {
                    string iStr = ReflectHelper.GetModelValue(de.Value.ToString(), data);//通过属性名来获取值
                    RequestHelper.AddParamToList(de.Key.ToString(), iStr);
                }
                string res = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), @"FactoryDetail/Update");//请求
                Hashtable ht = JsonHelper.StringToHashtable(res);//处理
                if (ht["a"].ToString() == "1")
                {
                    return true;//成功返回true
                }
                else
                {
                    return false;//失败返回false
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("更新失败", ex);
            }
            return false;
        }

        /// <summary>
        /// Deletes detail lines by order code alone; the request names no tooth position.
        /// </summary>
        public static bool DeleteDataFromDB_detail(string factoryEncode)
        {
            bool flag = false;
            //删除数据
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);//验证
                RequestHelper.AddParamToList("外加工编号", factoryEncode);
                string res = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), @"FactoryDetail/Delete");//请求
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
        /// factoryEncode is sent as the order code; the method returns that order's tooth items, or an empty
        /// list on any failure.
        /// </summary>
        public static ObservableCollection<FactoryDetailModel> GetDataListFromDB_Detail(string factoryEncode)
        {
            ObservableCollection<FactoryDetailModel> ocFactoryDetail = new ObservableCollection<FactoryDetailModel>();
            #region 从数据库获取信息
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);//验证
                RequestHelper.AddParamToList("外加工编号", factoryEncode);
                string res = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), @"FactoryDetail/GetInfosDT");//请求
                Hashtable ht = RequestHelper.StringToHashtable(res);//处理
                // The reply is parsed with RequestHelper.StringToHashtable, and its "b" string is
                // parsed again into a DataTable.
                if (ht["a"].ToString() == "1")
                {
                    DataTable dt = RequestHelper.StringToDataTable(ht["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        FactoryDetailModel data = new FactoryDetailModel();
                        Hashtable hashtable = new Hashtable
                        {
                            {"外加工编号","FactoryEncode" },
                            {"牙位编号","TeethPositionEncode" },
                            {"加工内容","Content" },
                            {"色号","ColorNum" },
                            {"备注","Remark" }
                        };
                        foreach (DictionaryEntry de in hashtable)
                        {
                            // A column missing from the table throws here. The catch then logs it,
                            // and the caller gets only the rows already added.
                            string iStr = dt.Rows[i][de.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(de.Value.ToString(), iStr, data);
                        }
                        ocFactoryDetail.Add(data);
                    }
                }
                else
                {
                    PopupHelper.PromptAlert(ht["b"].ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("查询失败", ex);
            }
            #endregion
            return ocFactoryDetail;
        }
        
        /// <summary>
        /// Deletes an order by 外加工编号 at FactoryInfo/Delete. This call sends no FactoryDetail
        /// request; DeleteDataFromDB_detail is the separate call for the order's detail lines.
        /// </summary>
        public static bool DeleteDataFromDB_Info(string factoryEncode)
        {
            bool flag = false;
            //删除数据
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);//验证
                RequestHelper.AddParamToList("外加工编号", factoryEncode);
                string res = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), @"FactoryInfo/Delete");//请求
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
        /// Creates an order and returns the 外加工编号 the server assigns, read from "b", or
        /// string.Empty on any failure. The code is not in the map because the server supplies it.
        /// </summary>
        public static string InsertDataToDB_Info(FactoryInfoModel data)
        {
            //插入数据
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);//验证
                // The patient comes from PatientHelper, not from the model, so a current patient
                // has to be selected before this is called.
                RequestHelper.AddParamToList("患者编号", PatientHelper.GetCurrentPatientID_string());
                //初始化hashtable，赋予键值对
                Hashtable hashtable = new Hashtable
                {
                    {"外加工单位","FactoryName" },
                    {"取件人","Consignee" },
                    {"取件人电话","ConsigneePhone" },
                    {"加工天数","ProcessingDate" },
                    {"送件日期","SendDateStr" },
                    {"回件日期","ReplyDateStr" },
                    {"加工单号","OrderEncode" },
                    {"加工状态","ProcessingState" },
                    {"对患者价格","PatientPrice" },
                    {"加工厂价","FactoryPrice" },
                    {"备注","Remark" }
                };
                // The doctor goes out as two flat parameters because the field map handles only
                // single properties. A null Doctor throws here, the exception is caught, and the
                // insert returns string.Empty.
                RequestHelper.AddParamToList("医师", data.Doctor.Name);
                RequestHelper.AddParamToList("医师ID", data.Doctor.ID.ToString());
                foreach (DictionaryEntry de in hashtable)
                {
                    string iStr = ReflectHelper.GetModelValue(de.Value.ToString(), data);//通过属性名来获取值
                    RequestHelper.AddParamToList(de.Key.ToString(), iStr);
                }
                string res = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), @"FactoryInfo/Insert");//请求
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
                LogHelper.CreateLog("向数据库插入处置记录失败", ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Lists orders for the current patient. ValidateQuery is asked first: the string "false"
        /// returns an empty collection before any request is made. Any other returned string is
        /// sent unchanged as 医师ID to filter the query.
        /// </summary>
        public static ObservableCollection<FactoryInfoModel> GetDataListFromDB()
        {
            ObservableCollection<FactoryInfoModel> ocFactoryInfo = new ObservableCollection<FactoryInfoModel>();
            string qCode = AuthorityHelper.ValidateQuery("查看所有的外加工信息", "查看指定医生的外加工信息");//Tag=FactoryInfoHelper#Authorize=Paasword14
            string DoctorID = null;
            if (qCode == "false")
            {
                return ocFactoryInfo;
            }
            else
            {
                DoctorID = qCode;//路口过来的都要加。参:FactoryInfo
            }
            #region 从数据库获取信息
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);//验证
                RequestHelper.AddParamToList("患者编号", PatientHelper.GetCurrentPatientID_string());//在哪个页面需要有当前患者信息
                RequestHelper.AddParamToList("医师ID", DoctorID);
                string res = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), @"FactoryInfo/GetInfosDT");//请求
                Hashtable ht = RequestHelper.StringToHashtable(res);//处理
                if (ht["a"].ToString() == "1")
                {
                    DataTable dt = RequestHelper.StringToDataTable(ht["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        FactoryInfoModel data = new FactoryInfoModel();
                        // The read map differs from the write map. It has 外加工编号, and 修改时间 read
                        // into InfoDateStr, but no date or doctor columns, which are handled
                        // separately below.
                        Hashtable hashtable = new Hashtable
                        {
                            {"外加工编号","FactoryEncode" },
                            {"外加工单位","FactoryName" },
                            {"取件人","Consignee" },
                            {"取件人电话","ConsigneePhone" },
                            {"加工天数","ProcessingDate" },
                            {"加工单号","OrderEncode" },
                            {"加工状态","ProcessingState" },
                            {"对患者价格","PatientPrice" },
                            {"加工厂价","FactoryPrice" },
                            {"备注","Remark" },
                            {"修改时间","InfoDateStr" }
                        };
                        foreach (DictionaryEntry de in hashtable)
                        {
                            string iStr = dt.Rows[i][de.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(de.Value.ToString(), iStr, data);
                        }
                        // Doctor is an EmployeeModel rather than a single string property, so it
                        // is rebuilt from the 医师 and 医师ID columns, the ID going through
                        // DoubleHelper.ChangeObjToDouble.
                        data.Doctor = new EmployeeModel()
                        {
                            Name = dt.Rows[i]["医师"].ToString(),
                            ID = DoubleHelper.ChangeObjToDouble(dt.Rows[i]["医师ID"])
                        };//医师情况特殊
                        // Convert.ToDateTime throws on an empty or unparseable cell. The catch
                        // then ends the load, returning only the rows added so far. An order not
                        // yet returned has no 回件日期: its ReplyDate stays SendDate plus the days.
                        data.SendDate = Convert.ToDateTime(dt.Rows[i]["送件日期"].ToString());
                        // The empty check matters: without it Convert.ToDateTime would throw on
                        // the blank cell, and the catch would drop this row and every row after
                        // it.
                        if (dt.Rows[i]["回件日期"].ToString() != "")
                        {
                            data.ReplyDate = Convert.ToDateTime(dt.Rows[i]["回件日期"].ToString());
                        }
                        ocFactoryInfo.Add(data);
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
            return ocFactoryInfo;
        }
        
        /// <summary>
        /// Sends the full order, 外加工编号 included, plus the doctor fields added after the map loop.
        /// Returns true on success, or false after showing the server text or logging. The current
        /// patient is not sent on update.
        /// </summary>
        public static bool UpdateDataToDB_Info(FactoryInfoModel data)
        {
            //数值修改
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);//验证
                //初始化hashtable，赋予键值对
                Hashtable hashtable = new Hashtable
                {
                    {"外加工编号","FactoryEncode" },
                    {"外加工单位","FactoryName" },
                    {"取件人","Consignee" },
                    {"取件人电话","ConsigneePhone" },
                    {"加工天数","ProcessingDate" },
                    {"送件日期","SendDateStr" },
                    {"回件日期","ReplyDateStr" },
                    {"加工单号","OrderEncode" },
                    {"加工状态","ProcessingState" },
                    {"对患者价格","PatientPrice" },
                    {"加工厂价","FactoryPrice" },
                    {"备注","Remark" }
                };
                foreach (DictionaryEntry de in hashtable)
                {
                    string iStr = ReflectHelper.GetModelValue(de.Value.ToString(), data);//通过属性名来获取值
                    RequestHelper.AddParamToList(de.Key.ToString(), iStr);
                }
                RequestHelper.AddParamToList("医师", data.Doctor.Name);
                RequestHelper.AddParamToList("医师ID", data.Doctor.ID.ToString());
                string res = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), @"FactoryInfo/Update");//请求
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
