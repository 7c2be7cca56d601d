/*
 * Reads, edits and registers the clinic record through the server's Hospital endpoints. The write
 * methods turn a HospitalModel into request parameters using a map from parameter name to model
 * property, reading each property as a string through ReflectHelper.GetModelValue. GetInfoFromDB
 * applies the same kind of map in reverse to the first returned row. Each call rebuilds the shared
 * RequestHelper parameter list and treats a reply whose "a" is "1" as success. Delete asks the
 * user to confirm, and GetInfoFromDB checks the 查看诊所信息 permission, before any request is made.
 */
using OralSystem.Models;
using System;
using System.Data;

namespace OralSystem.Helpers
{
    /// <summary>
    ///     诊所设置例Helper类
    /// </summary>
    internal class HospitalHelper
    {
        /// <summary>
        /// Returns false without making a request when the user declines the confirmation prompt. A
        /// server refusal shows the "b" message and an exception is logged; both end with false.
        /// </summary>
        public static bool Delete(string id)
        {
            if (!AppPromptHelper.PromptWithReturn_delete())
            {
                return false;
            }
            bool returnValue = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("门诊编号", id);
                string jsonResult = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Hospital/Delete");
                System.Collections.Hashtable hashtable = JsonHelper.StringToHashtable(jsonResult);
                if (hashtable["a"].ToString() == "1")
                {
                    return true;
                }
                else
                {
                    TipHelper.ts(hashtable["b"].ToString());
                }
            }
            catch (Exception err)
            {
                LogHelper.CreateLog("删除失败", err);
            }
            return returnValue;
        }

        /// <summary>
        /// Sends the model's fields to Hospital/Insert without a Token or the clinic number.
        /// Parameters are added in Hashtable enumeration order, which is unspecified. A refusal or
        /// an exception returns false with nothing shown.
        /// </summary>
        public static bool Insert(HospitalModel data)
        {
            try
            {
                RequestHelper.InitParamList();
                System.Collections.Hashtable hashtable = new System.Collections.Hashtable { 
                    {"门诊名称", "Name"}, 
                    {"门诊地址", "Address"},
                    {"联系人", "Linkman"}, 
                    {"联系电话", "Phone"}, 
                    {"电子邮箱", "Email"}, 
                    {"QQ号", "QQ"},
                    {"备注", "Remark"}, 
                    {"登记人", "Registrant"}
                };
                foreach (System.Collections.DictionaryEntry entry in hashtable)
                {
                    string fieldValue = ReflectHelper.GetModelValue(entry.Value.ToString(), data);
                    RequestHelper.AddParamToList(entry.Key.ToString(), fieldValue);
                }
                string jsonResult = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Hospital/Insert");
                System.Collections.Hashtable table = JsonHelper.StringToHashtable(jsonResult);
                if (table["a"].ToString() == "1")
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
        /// Uses the same field map as Insert but adds the Token before the fields. The clinic
        /// number itself is not sent.
        /// </summary>
        public static bool Update(HospitalModel data)
        {
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                System.Collections.Hashtable hashtable = new System.Collections.Hashtable { 
                    {"门诊名称", "Name"}, 
                    {"门诊地址", "Address"},
                    {"联系人", "Linkman"}, 
                    {"联系电话", "Phone"}, 
                    {"电子邮箱", "Email"}, 
                    {"QQ号", "QQ"},
                    {"备注", "Remark"}, 
                    {"登记人", "Registrant"}
                };
                foreach (System.Collections.DictionaryEntry entry in hashtable)
                {
                    string fieldValue = ReflectHelper.GetModelValue(entry.Value.ToString(), data);
                    RequestHelper.AddParamToList(entry.Key.ToString(), fieldValue);
                }
                string jsonResult = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Hospital/Update");
                System.Collections.Hashtable table = JsonHelper.StringToHashtable(jsonResult);
                if (table["a"].ToString() == "1")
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
        /// 从数据库获取诊所信息
        /// </summary>
        /// <returns>数据集合</returns>
        public static HospitalModel GetInfoFromDB()
        {
            // A permission failure prompts with the describe text and returns a new, unfilled
            // HospitalModel. An empty result, a refusal (after "b" is shown) or an exception
            // returns the same kind of model, so the return value alone cannot tell these cases
            // apart.
            HospitalModel data = new HospitalModel();
            if (!AuthorityHelper.ValidateAuthority("查看诊所信息", "权限不足，请联系管理员！"))
            {
                return data;
            }
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                string jsonResult = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Hospital/GetInfo");
                System.Collections.Hashtable hashtable = RequestHelper.StringToHashtable(jsonResult);
                if (hashtable["a"].ToString() == "1")
                {
                    DataTable dt = RequestHelper.StringToDataTable(hashtable["b"].ToString());

                    // Only the first row is mapped, and any further rows are ignored.
                    if (dt.Rows.Count > 0)
                    {
                        // Unlike the write maps, this one also reads 门诊编号 into HospitalID.
                        System.Collections.Hashtable valueList = new System.Collections.Hashtable
                        {
                            {"门诊编号", "HospitalID"},
                            {"门诊名称", "Name"},
                            {"门诊地址", "Address"},
                            {"联系人", "Linkman"},
                            {"联系电话", "Phone"},
                            {"电子邮箱", "Email"},
                            {"QQ号", "QQ"},
                            {"备注", "Remark"},
                            {"登记人", "Registrant"}
                        };
                        foreach (System.Collections.DictionaryEntry entry in valueList)
                        {
                            string fieldValue = dt.Rows[0][entry.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(entry.Value.ToString(), fieldValue, data);
                        }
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
            return data;
        }

        /// <summary>
        /// 创建一个新诊所
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns> 
        public static bool Register(HospitalModel data)
        {
            // Like Insert, it sends no Token, but it includes 门诊编号 from HospitalID, so the number
            // must already be set on the model. A refusal or an exception returns false.
            try
            {
                RequestHelper.InitParamList();
                System.Collections.Hashtable hashtable = new System.Collections.Hashtable {
                    {"门诊编号", "HospitalID"},
                    {"门诊名称", "Name"}, 
                    {"门诊地址", "Address"},
                    {"联系人", "Linkman"}, 
                    {"联系电话", "Phone"}, 
                    {"电子邮箱", "Email"}, 
                    {"QQ号", "QQ"},
                    {"备注", "Remark"}, 
                    {"登记人", "Registrant"}
                };
                foreach (System.Collections.DictionaryEntry entry in hashtable)
                {
                    string fieldValue = ReflectHelper.GetModelValue(entry.Value.ToString(), data);
                    RequestHelper.AddParamToList(entry.Key.ToString(), fieldValue);
                }
                string jsonResult = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Hospital/Register");
                System.Collections.Hashtable table = JsonHelper.StringToHashtable(jsonResult);
                if (table["a"].ToString() == "1")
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
    }
}
