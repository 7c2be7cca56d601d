/*
 * Sends case-record requests to fixed CaseInfo routes: delete, insert, list and update. Insert and
 * update read model properties by name through ReflectHelper.GetModelValue, using a Hashtable that
 * maps each server column name to a CaseInfoModel property name. The list call does the reverse
 * with ReflectHelper.SetModelValue. Doctor and nurse are sent and read as separate name and ID
 * fields rather than through that table. Insert and list take the patient from PatientHelper
 * rather than from a parameter. Failures are logged or shown as a toast and come back as false or
 * an empty collection.
 */
#region

using System;
using System.Collections;
using System.Collections.ObjectModel;
using OralSystem.Models;

#endregion

namespace OralSystem.Helpers
{
    internal class CaseHelper
    {
        /// <summary>
        /// 向数据库删除信息
        /// </summary>
        /// <returns></returns>
        public static bool DeleteDataFromDB_Info(string caseEncode)
        {
            // Asks for confirmation first. Declining returns false without a request.
            if (!AppPromptHelper.PromptWithReturn_delete())
            {
                return false;
            }
            bool bResult = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("病例序号", caseEncode);
                var res = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "CaseInfo/Delete");
                var res_data = JsonHelper.StringToHashtable(res);
                // Success leaves through this early return. bResult is never set, so every other
                // path, including an exception, returns false. A server failure also shows its "b"
                // message as a toast.
                if (res_data["a"].ToString() == "1")
                {
                    return true;
                }
                ToasterHelper.ShowToast(res_data["b"].ToString());
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("删除失败", ex);
            }
            return bResult;
        }
        /// <summary>
        /// 向数据库插入信息
        /// </summary>
        /// <returns></returns>
        public static bool InsertDataToDB_Info(CaseInfoModel data)
        {
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("患者编号", PatientHelper.GetCurrentPatientID_string());
                // Keys are the server's parameter names, and values are CaseInfoModel property
                // names. Insert sends 登记时间 (CaseTime) but no 病例序号, while update does the opposite.
                var columnValue = new Hashtable
                                  {
                                      {"主诉", "Description"},
                                      {"现病史", "SicknessHistory_Now"},
                                      {"既往史", "SicknessHistory_Previous"},
                                      {"检查", "Examination"},
                                      {"辅助检查", "AuxiliaryExamination"},
                                      {"诊断", "Diagnose"},
                                      {"治疗方案", "TreatmentProtocols"},
                                      {"治疗", "Treatment"},
                                      {"医嘱", "DoctorAdvice"},
                                      {"备注", "Remark"},
                                      {"就诊类型","TreatmentType"},
                                      { "登记时间", "CaseTime" }
                                  };
                // A Hashtable enumerates in no fixed order, so the parameters are added in hash
                // order rather than in the order written above.
                foreach (DictionaryEntry de in columnValue)
                {
                    var tempValue = ReflectHelper.GetModelValue(de.Value.ToString(), data);
                    RequestHelper.AddParamToList(de.Key.ToString(), tempValue);
                }
                // Doctor and Nurse must be set. A null one throws here, and the catch turns that
                // into false.
                RequestHelper.AddParamToList("检查医生", data.Doctor.Name);
                RequestHelper.AddParamToList("检查医生ID", data.Doctor.ID.ToString());
                RequestHelper.AddParamToList("护士", data.Nurse.Name);
                RequestHelper.AddParamToList("护士ID", data.Nurse.ID.ToString());
                var res = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "CaseInfo/Insert");
                var res_data = JsonHelper.StringToHashtable(res);
                // Unlike update and delete, a failed reply here shows no toast; the caller only
                // sees false.
                if (res_data["a"].ToString() == "1")
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库插入记录失败", ex);
            }
            return false;
        }

        /// <summary>
        /// 从数据库获取信息
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<CaseInfoModel> GetDataListFromDB()
        {
            var tempColl = new ObservableCollection<CaseInfoModel>();
            // ValidateQuery returns the string "false" when the query is not allowed, which yields
            // an empty collection with no request. Any other string is sent as the 检查医生ID filter.
            var validateRes = AuthorityHelper.ValidateQuery("查看所有的病例", "查看指定医生的病例");
            string doctorID = null;
            if (validateRes == "false")
            {
                return tempColl;
            }
            doctorID = validateRes;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("患者编号", PatientHelper.GetCurrentPatientID_string());
                RequestHelper.AddParamToList("检查医生ID", doctorID);
                var res = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "CaseInfo/GetInfosDT");
                var res_data = RequestHelper.StringToHashtable(res);
                if (res_data["a"].ToString() == "1")
                {
                    var data = RequestHelper.StringToDataTable(res_data["b"].ToString());
                    for (var i = 0; i < data.Rows.Count; i++)
                    {
                        var tempItem = new CaseInfoModel();
                        // The mapping is rebuilt for every row. It matches the insert table plus
                        // 病例序号, which fills CaseEncode.
                        var columnValue = new Hashtable
                                          {
                                              {"病例序号", "CaseEncode"},
                                              {"主诉", "Description"},
                                              {"现病史", "SicknessHistory_Now"},
                                              {"既往史", "SicknessHistory_Previous"},
                                              {"检查", "Examination"},
                                              {"辅助检查", "AuxiliaryExamination"},
                                              {"诊断", "Diagnose"},
                                              {"治疗方案", "TreatmentProtocols"},
                                              {"治疗", "Treatment"},
                                              {"医嘱", "DoctorAdvice"},
                                              {"备注", "Remark"},
                                              {"就诊类型", "TreatmentType"},
                                              {"登记时间", "CaseTime"}
                                          };
                        foreach (DictionaryEntry de in columnValue)
                        {
                            var columnName = de.Key.ToString();
                            // Each column value is passed as text, so SetModelValue receives
                            // strings, including for CaseTime. A missing column throws, and the
                            // catch returns only the rows built so far.
                            var tempValue = data.Rows[i][columnName].ToString();
                            ReflectHelper.SetModelValue(de.Value.ToString(), tempValue, tempItem);
                        }
                        // PatientName is not read from the row. It is copied from the current
                        // patient, whose number filtered the request.
                        tempItem.PatientName = PatientHelper.CurrentPatient.BaseInfo.Name;
                        tempItem.Doctor = new EmployeeModel
                                          {
                                              Name = data.Rows[i]["检查医生"].ToString(),
                                              ID = Convert.ToDouble(data.Rows[i]["检查医生ID"].ToString())
                                          };
                        tempItem.Nurse = new EmployeeModel
                                         {
                                             Name = data.Rows[i]["护士"].ToString(),
                                             ID = Convert.ToDouble(data.Rows[i]["护士ID"].ToString())
                                         };
                        tempColl.Add(tempItem);
                    }
                }
                else
                {
                    ToasterHelper.ShowToast(res_data["b"].ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取信息失败", ex);
            }
            return tempColl;
        }
        /// <summary>
        /// Sends 病例序号 to identify the record, plus the editable fields and staff; CaseTime is not
        /// sent. A failed reply shows its "b" message as a toast, and any failure returns false.
        /// </summary>
        public static bool UpdateDataToDB_Info(CaseInfoModel data)
        {
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                var columnValue = new Hashtable
                                  {
                                      {"病例序号", "CaseEncode"},
                                      {"主诉", "Description"},
                                      {"现病史", "SicknessHistory_Now"},
                                      {"既往史", "SicknessHistory_Previous"},
                                      {"检查", "Examination"},
                                      {"辅助检查", "AuxiliaryExamination"},
                                      {"诊断", "Diagnose"},
                                      {"治疗方案", "TreatmentProtocols"},
                                      {"治疗", "Treatment"},
                                      {"医嘱", "DoctorAdvice"},
                                      {"备注", "Remark"},
                                      {"就诊类型", "TreatmentType"}
                                  };
                foreach (DictionaryEntry de in columnValue)
                {
                    var tempValue = ReflectHelper.GetModelValue(de.Value.ToString(), data);
                    RequestHelper.AddParamToList(de.Key.ToString(), tempValue);
                }
                RequestHelper.AddParamToList("检查医生", data.Doctor.Name);
                RequestHelper.AddParamToList("检查医生ID", data.Doctor.ID.ToString());
                RequestHelper.AddParamToList("护士", data.Nurse.Name);
                RequestHelper.AddParamToList("护士ID", data.Nurse.ID.ToString());
                var res = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(),"CaseInfo/Update");
                var res_data = JsonHelper.StringToHashtable(res);
                if (res_data["a"].ToString() == "1")
                {
                    return true;
                }
                ToasterHelper.ShowToast(res_data["b"].ToString());
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("更新失败", ex);
            }
            return false;
        }
    }
}
