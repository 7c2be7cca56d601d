/*
 * Manages a patient's prepayment records: listing, inserting, updating and deleting them, and
 * reading the remaining balance for one patient or for all patients matching a name or phone
 * search. Each call fills the shared RequestHelper parameter list with the Token and its fields,
 * sends it to a PreCharge endpoint, and checks reply field "a" for "1" before reading "b". When no
 * patient ID is given, PatientHelper supplies the current patient's ID. Lists are built from
 * returned tables through column-to-property maps applied with ReflectHelper, and the write
 * methods read properties back out the same way.
 */
using OralSystem.Models;
using so;
using System;
using System.Collections;
using System.Data;
using System.Windows;
namespace OralSystem.Helpers
{
    public class PreChargeHelper
    {
        /// <summary>
        /// There is no try/catch, so a failed request or an unparsable reply reaches the caller; a
        /// status other than "1" just returns false without showing a message.
        /// </summary>
        public static bool Delete(double id)
        {
            bool result = false;
            RequestHelper.InitParamList();
            RequestHelper.AddParamToList("Token", RequestHelper.Token);
            RequestHelper.AddParamToList("预收费ID", id.ToString());
            string req = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "PreCharge/Delete");
            Hashtable reqBackState = JsonHelper.StringToHashtable(req);
            if (reqBackState["a"].ToString() == "1")
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        public static System.Collections.ObjectModel.ObservableCollection<PreChargeModel>
            GetDataListFromDB()
        {
            // Defaults to the current patient, with no date bounds and no patient columns in the
            // result.
            return GetDataListFromDB(null, null, PatientHelper.GetCurrentPatientID_string(), false);
        }

        public static System.Collections.ObjectModel.ObservableCollection<PreChargeModel>
            GetDataListFromDB(DateTime? startTime, DateTime? endTime, string patientID, bool withPatient)
        {
            var list = new System.Collections.ObjectModel.ObservableCollection<PreChargeModel>();
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                if (startTime!=null)
                {
                    // Dates are sent as day-only text, which drops the time of day.
                    RequestHelper.AddParamToList("起始日期", startTime.Value.ToString("yyyy-MM-dd"));
                }
                if (endTime != null)
                {
                    // The end bound is moved one day forward, so a chosen end day D is sent as D+1
                    // and the bound lies after the whole of day D rather than at its start.
                    RequestHelper.AddParamToList("终止日期", endTime.Value.AddDays(1).ToString("yyyy-MM-dd"));
                }
                // Asks the server for patient columns; the same flag below decides whether those
                // columns are read, so the two must stay in step.
                if (withPatient == true)
                {
                    RequestHelper.AddParamToList("withPatient", "true");
                }
                RequestHelper.AddParamToList("患者ID", patientID);
                string req = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "PreCharge/GetInfosDT2");
                Hashtable reqBackState = RequestHelper.StringToHashtable(req);
                if (reqBackState["a"].ToString() == "1")
                {
                    DataTable dt = RequestHelper.StringToDataTable(reqBackState["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        PreChargeModel preCharge = new PreChargeModel();

                        // Each listed table column is copied as text to the named PreChargeModel
                        // property through ReflectHelper, so all these columns must be present in
                        // the reply.
                        Hashtable pro = new Hashtable()
                        {
                            { "预收费ID","PreChargeID"},
                            { "操作方式","Operation"},
                            { "收费方式","ChargeMethod"},
                            {"开票方式","BillMethod"},
                              {"收入","Income"},
                              {"支出","Expense"},
                              {"赠送金额","Given"},
                              {"备注","Remark"},
                             {"登记时间","RegisterTime"},
                        };
                        foreach (DictionaryEntry entry in pro)
                        {
                            string va = dt.Rows[i][entry.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(entry.Value.ToString(), va, preCharge);
                        }
                        preCharge.Registrant = new EmployeeModel() { Name = dt.Rows[i]["登记人"].ToString(),
                        ID=Convert.ToDouble(dt.Rows[i]["登记人ID"].ToString())
                        };
                        if (withPatient)
                        {
                            // Fills only the patient number, name and case number; other patient
                            // fields keep the defaults of the newly created models.
                            PatientModel patientModel = new PatientModel()
                            {
                                BaseInfo = new PatientBaseInfoModel(),
                                CaseModel = new CaseModel()
                            };
                            patientModel.BaseInfo.PatientNum = Convert.ToDouble(dt.Rows[i]["患者ID"].ToString());
                            patientModel.BaseInfo.Name = dt.Rows[i]["患者姓名"].ToString();
                            patientModel.CaseModel.CaseNumber = dt.Rows[i]["病例号"].ToString();
                            preCharge.PatientModel = patientModel;
                        }
                        list.Add(preCharge);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", ex);
            }
            return list;
        }

        public static bool InsertOrUpdate(PreChargeModel data)
        {
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // The patient ID comes from the current patient, not from the model being saved.
                RequestHelper.AddParamToList("患者ID", PatientHelper.GetCurrentPatientID_string());
                #region 参数列表
                // Unlike the read map, this one has no registration time and includes Registrant.
                // The registrant's name and ID are then sent explicitly from data.Registrant,
                // which must not be null, or the exception is logged and false is returned.
                Hashtable pro = new Hashtable()
                {
                    { "操作方式","Operation"},
                    { "收费方式","ChargeMethod"},
                    {"开票方式","BillMethod"},
                      {"收入","Income"},
                      {"支出","Expense"},
                      {"赠送金额","Given"},
                      {"登记人","Registrant"},
                      {"备注","Remark"},
                         { "预收费ID","PreChargeID"},
                };
                foreach (DictionaryEntry entry in pro)
                {
                    string value = ReflectHelper.GetModelValue(entry.Value.ToString(), data);
                    RequestHelper.AddParamToList(entry.Key.ToString(), value);
                }
                RequestHelper.AddParamToList("登记人", data.Registrant.Name);
                RequestHelper.AddParamToList("登记人ID", data.Registrant.ID.ToString());
                #endregion
                string req = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "PreCharge/InsertOrUpdate");
                Hashtable reqBackState = JsonHelper.StringToHashtable(req);
                // Returns false on a status other than "1" without showing the server message.
                if (reqBackState["a"].ToString() == "1")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库插入处置记录失败", ex);
            }
            return false;
        }

        /// <summary>
        /// Sends the same fields as InsertOrUpdate to the Insert endpoint and returns the "b" value
        /// converted to a double by DoubleHelper. Both a failed status and an exception return 0.
        /// </summary>
        public static double Insert(PreChargeModel data)
        {
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("患者ID", PatientHelper.GetCurrentPatientID_string());
                #region 参数列表
                Hashtable pro = new Hashtable()
                {
                    { "操作方式","Operation"},
                    { "收费方式","ChargeMethod"},
                    {"开票方式","BillMethod"},
                      {"收入","Income"},
                      {"支出","Expense"},
                      {"赠送金额","Given"},
                      {"登记人","Registrant"},
                      {"备注","Remark"},
                         { "预收费ID","PreChargeID"},
                };
                foreach (DictionaryEntry entry in pro)
                {
                    string value = ReflectHelper.GetModelValue(entry.Value.ToString(), data);
                    RequestHelper.AddParamToList(entry.Key.ToString(), value);
                }
                RequestHelper.AddParamToList("登记人", data.Registrant.Name);
                RequestHelper.AddParamToList("登记人ID", data.Registrant.ID.ToString());
                #endregion
                string req = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "PreCharge/Insert");
                Hashtable reqBackState = JsonHelper.StringToHashtable(req);
                if (reqBackState["a"].ToString() == "1")
                {
                    return DoubleHelper.ChangeObjToDouble(reqBackState["b"]);
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库插入处置记录失败", ex);
            }
            return 0;
        }

        public static double GetFinallyBalance(string patientID)
        {
            double balance = 0;
            try
            {
                RequestHelper.InitParamList();
                // A null or empty ID falls back to the current patient.
                if (string.IsNullOrEmpty(patientID))
                {
                    RequestHelper.AddParamToList("患者ID", PatientHelper.GetCurrentPatientID_string());
                }
                else
                {
                    RequestHelper.AddParamToList("患者ID", patientID);
                }
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                string req = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "PreCharge/GetFinallyBalance");
                Hashtable reqBackState = RequestHelper.StringToHashtable(req);

                // Field "a" is not checked here: "b" is converted directly, so a reply whose "b"
                // is not numeric throws, is logged, and the method returns 0.
                balance = Convert.ToDouble(reqBackState["b"].ToString());  
                // A negative balance is reported as 0; for example, -120.5 becomes 0 while 80 is
                // returned as is.
                if (balance < 0)
                {
                    balance = 0;
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取预收款余额信息失败", ex);
            }
            return balance;
        }

        public static double GetFinallyBalance()
        {
            return GetFinallyBalance(null);
        }

        /// <summary>
        /// Returns one model per matching patient, holding only TotalBalance and the patient's
        /// number, name, phone and case number; unlike GetFinallyBalance, these balances are not
        /// clamped at 0.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<PreChargeModel>
        GetFinallyBalance_All(string nameOrPhone)
        {
            var list = new System.Collections.ObjectModel.ObservableCollection<PreChargeModel>();
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("NameOrPhone", nameOrPhone);
                string req = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "PreCharge/GetInfosDT_balance_withPatient");
                Hashtable reqBackState = RequestHelper.StringToHashtable(req);
                if (reqBackState["a"].ToString() == "1")
                {
                    DataTable dt = RequestHelper.StringToDataTable(reqBackState["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        PreChargeModel preCharge = new PreChargeModel();
                        preCharge.TotalBalance = Convert.ToDouble(dt.Rows[i]["余额"].ToString());
                        PatientModel patientModel = new PatientModel()
                        {
                            BaseInfo = new PatientBaseInfoModel(),
                            CaseModel = new CaseModel()
                        };
                        patientModel.BaseInfo.PatientNum = Convert.ToDouble(dt.Rows[i]["患者ID"].ToString());
                        patientModel.BaseInfo.Name = dt.Rows[i]["患者姓名"].ToString();
                        patientModel.BaseInfo.Phone = dt.Rows[i]["手机号码"].ToString();
                        patientModel.CaseModel.CaseNumber = dt.Rows[i]["病例号"].ToString();
                        preCharge.PatientModel = patientModel;
                        list.Add(preCharge);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", ex);
            }
            return list;
        }
    }
}
