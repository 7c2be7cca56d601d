/*
 * Wraps the client's charge (收费) operations as calls to a remote service. Each method resets the
 * parameter list held by RequestHelper, adds the token and its own parameters, posts them to a
 * Charge/... path through ReqAndResHelper, and parses the reply into a Hashtable. Most replies
 * carry a status in key a, where "1" means success, and either the payload or a message in key b;
 * on any other status the message in b goes to the ToastHelper singleton. Writes read ChargeModel
 * or ChargeDetailModel properties through ReflectHelper by name, and reads turn the table in b
 * back into models the same way. Failures inside each request block are logged, and the method
 * returns its default result: false, 0, an empty collection or null.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using OralSystem.Models;
using so;
using so.Framework.Singletons;

namespace OralSystem.Helpers
{
    /*
     * 收费操作类
     * */
    public class ChargeHelper
    {
        // 获取本次就诊的收费记录
        public static ObservableCollection<ChargeModel> GetDataListFromDB()
        {
            // Queries the current patient with no date, doctor or cashier filter, 0 as the 本次总欠款
            // parameter and the endpoint without patient columns, so each returned model has
            // PatientModel left unset.
            return GetDataListFromDB(null, null, PatientHelper.GetCurrentPatientID_string(), null, null, 0, false);
        }

        // 删除收费记录
        public static bool DeleteDataFromDB(ChargeModel data)
        {
            // Stays false unless the server answers with status "1". A rejected request shows the
            // server's text. An exception, such as from a null data or from a reply without key a
            // (whose null value fails on ToString), is logged instead.
            bool result = false;
            try
            {

                // The parameter list is held by RequestHelper, not by this method, so every
                // request here starts with InitParamList before adding its Token and fields, and
                // only then converts the list with ChangeParamListToHashtable.
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("患者ID", data.PatientEncode.ToString());
                RequestHelper.AddParamToList("收费ID", data.ChargeID.ToString());
                RequestHelper.AddParamToList("作废原因", data.DeleteReason);

                // The reply string is parsed with JsonHelper here, whereas the read methods
                // further down parse with RequestHelper.StringToHashtable.
                string requestResult = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Charge/Delete");
                Hashtable requestResultHash = JsonHelper.StringToHashtable(requestResult);
                if (requestResultHash["a"].ToString() == "1")
                {
                    return true;
                }
                // Reached only when the status is not "1"; b then holds the message for the
                // ToastHelper singleton, and the method falls through to return false.
                Singleton<ToastHelper>.Instance.ts(requestResultHash["b"].ToString());

            }
            catch (Exception err)
            {
                LogHelper.CreateLog("向数据库保存处置记录失败", err);
            }
            return result;
        }

        /// <summary>
        /// Posts one charge to Charge/InsertOrUpdate and returns true only on status "1"; a
        /// rejected reply is shown, and an exception is logged and gives false.
        /// </summary>
        public static bool InsertOrUpdate(ChargeModel data)
        {
            bool result = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);

                // Keys are the parameter names sent to the server, and values are ChargeModel
                // property names read through ReflectHelper. Hashtable enumeration order is not
                // the order written here, so nothing may rely on the order in which these
                // parameters are added.
                Hashtable requestData = new Hashtable
                {
                    {"患者ID", "PatientEncode"},
                    {"收费ID", "ChargeID"},
                    {"本次费用", "ThisCost"},
                    {"整单折扣", "Discount"},
                    {"优惠金额", "Privilege"},
                    {"优惠后总金额", "FinallyCost"},
                    {"扣减社保卡", "UseSocialSecurity"},
                    {"合计应收", "FinallyShouldPay"},
                    {"本次实收", "TotalPay"},
                    {"找零", "KeepChange"},
                    {"本次总欠款", "FinallyOwe"},
                    {"优惠活动", "DiscountAction"},
                    {"收款人", "Cashier"},
                    {"收款时间", "ChargeTimeStr"},
                    {"收款方式", "PayType"},
                    {"医生名称", "Doctor"},
                    {"收费状态", "ChargeState"},
                    {"备注", "Remark"},
                    {"作废原因", "DeleteReason"},
                    {"上次总欠款", "FinallyOwe_Last"}
                };
                foreach (DictionaryEntry item in requestData)
                {
                    // For 收款人 and 医生名称 the named property is the whole Cashier or Doctor employee
                    // object, not its name.
                    string modelValue = ReflectHelper.GetModelValue(item.Value.ToString(), data);
                    RequestHelper.AddParamToList(item.Key.ToString(), modelValue);
                }

                // Cashier and Doctor must be set: a null one throws here, the catch logs it and
                // false is returned. 收款人 and 医生名称 are added again from Name after the loop already
                // set them from the employee objects.
                RequestHelper.AddParamToList("收款人ID", data.Cashier.ID.ToString());
                RequestHelper.AddParamToList("收款人", data.Cashier.Name.ToString());
                RequestHelper.AddParamToList("医生ID", data.Doctor.ID.ToString());
                RequestHelper.AddParamToList("医生名称", data.Doctor.Name.ToString());
                // The pre-charge ID and the amount deducted from it are sent only when a
                // pre-charge is attached; otherwise the request carries neither 预交款ID nor 扣减预交款.
                if (data.UsePrecharge != null)
                {
                    RequestHelper.AddParamToList("预交款ID", data.UsePrecharge.PreChargeID.ToString());
                    RequestHelper.AddParamToList("扣减预交款", data.UsePrecharge.Expense.ToString());
                }

                string requestResult = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Charge/InsertOrUpdate");
                Hashtable requestResultHash = JsonHelper.StringToHashtable(requestResult);
                // A reply without key a makes this ToString throw on null, so it ends in the catch
                // with false rather than a toast.
                if (requestResultHash["a"].ToString() == "1")
                {
                    return true;
                }
                Singleton<ToastHelper>.Instance.ts(requestResultHash["b"].ToString());
            }
            catch (Exception err)
            {
                LogHelper.CreateLog("向数据库插入处置记录失败", err);
            }
            return result;
        }

        /// <summary>
        /// Builds the same parameters as InsertOrUpdate but posts to Charge/Insert. On status "1"
        /// it returns b converted to a double, and on any failure it returns 0, so a caller cannot
        /// tell a failure from a reply whose b converts to 0.
        /// </summary>
        public static double Insert(ChargeModel data)
        {
            double result = 0;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                Hashtable requestData = new Hashtable
                {
                    {"患者ID", "PatientEncode"},
                    {"收费ID", "ChargeID"},
                    {"本次费用", "ThisCost"},
                    {"整单折扣", "Discount"},
                    {"优惠金额", "Privilege"},
                    {"优惠后总金额", "FinallyCost"},
                    {"扣减社保卡", "UseSocialSecurity"},
                    {"合计应收", "FinallyShouldPay"},
                    {"本次实收", "TotalPay"},
                    {"找零", "KeepChange"},
                    {"本次总欠款", "FinallyOwe"},
                    {"优惠活动", "DiscountAction"},
                    {"收款人", "Cashier"},
                    {"收款时间", "ChargeTimeStr"},
                    {"收款方式", "PayType"},
                    {"医生名称", "Doctor"},
                    {"收费状态", "ChargeState"},
                    {"备注", "Remark"},
                    {"作废原因", "DeleteReason"},
                    {"上次总欠款", "FinallyOwe_Last"}
                };
                foreach (DictionaryEntry item in requestData)
                {
                    string modelValue = ReflectHelper.GetModelValue(item.Value.ToString(), data);
                    RequestHelper.AddParamToList(item.Key.ToString(), modelValue);
                }
                RequestHelper.AddParamToList("收款人ID", data.Cashier.ID.ToString());
                RequestHelper.AddParamToList("收款人", data.Cashier.Name.ToString());
                RequestHelper.AddParamToList("医生ID", data.Doctor.ID.ToString());
                RequestHelper.AddParamToList("医生名称", data.Doctor.Name.ToString());
                if (data.UsePrecharge != null)
                {
                    RequestHelper.AddParamToList("预交款ID", data.UsePrecharge.PreChargeID.ToString());
                    RequestHelper.AddParamToList("扣减预交款", data.UsePrecharge.Expense.ToString());
                }
                string requestResult = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Charge/Insert");
                Hashtable requestResultHash = JsonHelper.StringToHashtable(requestResult);
                if (requestResultHash["a"].ToString() == "1")
                {
                    // Only this success path returns the server's value; the rejected and
                    // exception paths both reach the final return of 0.
                    return DoubleHelper.ChangeObjToDouble(requestResultHash["b"]);
                }
                Singleton<ToastHelper>.Instance.ts(requestResultHash["b"].ToString());
            }
            catch (Exception err)
            {
                LogHelper.CreateLog("向数据库插入处置记录失败", err);
            }
            return result;
        }


        // 获取上次对账未收的欠款
        public static double GetLastOweFromDB()
        {
            // Unlike the other requests, the status in a is not checked: whatever b holds is
            // converted, and a negative result is clamped. If b converts to -30, the method
            // returns 0, while 45.5 is returned as is.
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // The patient comes from PatientHelper's current patient, so this reads the
                // balance of whoever is current at call time.
                RequestHelper.AddParamToList("患者ID", PatientHelper.GetCurrentPatientID_string());
                string requestResult = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Charge/GetFinallyBalance");
                Hashtable requestResultHash = JsonHelper.StringToHashtable(requestResult);
                var d = DoubleHelper.ChangeObjToDouble(requestResultHash["b"]);
                if (d < 0)
                {
                    d = 0;
                }
                return d;
            }
            catch (Exception err)
            {
                LogHelper.CreateLog("从数据库获取数据失败", err);
            }
            // Reached only after an exception, and indistinguishable from a zero or clamped
            // balance.
            return 0;
        }




        // 获取收费记录
        public static ObservableCollection<ChargeModel> GetDataListFromDB(DateTime? startTime, DateTime? endTime,
            string patientID, string doctorName, string cashier, double own, bool withPatient)
        {
            // Stays empty when the user lacks both viewing rights, when the server reports
            // failure, or when there are no rows. Because it is filled row by row, an exception
            // part way through returns the rows already added.
            ObservableCollection<ChargeModel> result = new ObservableCollection<ChargeModel>();
            // 验证权限，如果没有查看收费的权限则直接返回
            if (!(AuthorityHelper.ValidateAuthorityNoPrompt("查看收费") ||
                AuthorityHelper.ValidateAuthorityNoPrompt("查看收费对账")))
            {
                // Returned before any request parameters are built.
                return result;
            }
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // The date bounds are optional: a null start or end sends no 起始日期 or 终止日期
                // parameter at all.
                if (startTime != null)
                {
                    RequestHelper.AddParamToList("起始日期", ((DateTime) startTime).ToString("yyyy-MM-dd"));
                }
                if (endTime != null)
                {
                    // The end date is moved one day forward before formatting, so an end on the
                    // 5th at any hour is sent as the 6th with no time part, while the start keeps
                    // its own day.
                    RequestHelper.AddParamToList("终止日期", ((DateTime) endTime).AddDays(1).ToString("yyyy-MM-dd"));
                }
                // An empty name or the 全部 choice adds no 医生名称 filter; the cashier below follows
                // the same rule.
                if (!String.IsNullOrEmpty(doctorName) && doctorName != "全部")
                {
                    RequestHelper.AddParamToList("医生名称", doctorName);
                }
                if (!String.IsNullOrEmpty(cashier) && cashier != "全部")
                {
                    RequestHelper.AddParamToList("收款人", cashier);
                }
                // The patient ID and 本次总欠款 are always sent, even when patientID is null or own is
                // 0; the parameterless overload sends the current patient and "0".
                RequestHelper.AddParamToList("患者ID", patientID);
                RequestHelper.AddParamToList("本次总欠款", own.ToString());

                string requestResult;
                // withPatient picks the endpoint and also decides, further down, whether 患者ID and
                // 患者姓名 are read from each row. The two must agree, since indexing a DataRow by a
                // column it lacks throws.
                if (withPatient)
                {
                    requestResult = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Charge/GetInfosDTWithPatient");
                }
                else
                {
                    requestResult = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Charge/GetInfosDT2");
                }
                Hashtable requestResultHash = RequestHelper.StringToHashtable(requestResult);
                if (requestResultHash["a"].ToString() == "1")
                {
                    // b holds a table as a string; the resulting DataTable's column names are the
                    // Chinese keys read below.
                    DataTable requestResultHashTable = RequestHelper.StringToDataTable(requestResultHash["b"].ToString());
                    for (int i = 0; i < requestResultHashTable.Rows.Count; i++)
                    {
                        ChargeModel dt = new ChargeModel();
                        // Maps column names to ChargeModel property names set by
                        // ReflectHelper.SetModelValue from each cell's string. A DBNull cell
                        // becomes an empty string, and a missing column throws and stops the loop.
                        Hashtable hashNameMapKeyName = new Hashtable
                        {
                            {"收费ID", "ChargeID"},
                            {"本次费用", "ThisCost"},
                            {"优惠金额", "Privilege"},
                            {"整单折扣", "Discount"},
                            {"上次总欠款", "FinallyOwe_Last"},
                            {"扣减社保卡", "UseSocialSecurity"},
                            {"合计应收", "FinallyShouldPay"},
                            {"本次实收", "TotalPay"},
                            {"找零", "KeepChange"},
                            {"本次总欠款", "FinallyOwe"},
                            {"优惠活动", "DiscountAction"},
                            {"收款时间", "ChargeTimeStr"},
                            {"收款方式", "PayType"},
                            {"收费状态", "ChargeState"},
                            {"备注", "Remark"},
                            {"作废原因", "DeleteReason"}
                        };
                        foreach (DictionaryEntry item in hashNameMapKeyName)
                        {
                            string val = requestResultHashTable.Rows[i][item.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(item.Value.ToString(), val, dt);
                        }
                        dt.FinallyCost = Convert.ToDouble(requestResultHashTable.Rows[i]["优惠后总金额"].ToString());
                        // Doctor and Cashier are rebuilt as employee objects from the name and ID
                        // columns, the same Name and ID that InsertOrUpdate reads when saving.
                        dt.Doctor = new EmployeeModel()
                        {
                            Name = requestResultHashTable.Rows[i]["医生名称"].ToString(),
                            ID = DoubleHelper.ChangeObjToDouble(requestResultHashTable.Rows[i]["医生ID"])
                        };
                        dt.Cashier = new EmployeeModel()
                        {
                            Name = requestResultHashTable.Rows[i]["收款人"].ToString(),
                            ID = DoubleHelper.ChangeObjToDouble(requestResultHashTable.Rows[i]["收款人ID"])
                        };
                        // Every row gets a PreChargeModel with Operation fixed to 扣款, even when
                        // the row has no pre-charge. A model read here and saved through
                        // InsertOrUpdate therefore always sends 预交款ID and 扣减预交款.
                        dt.UsePrecharge = new PreChargeModel()
                        {
                            PreChargeID = DoubleHelper.ChangeObjToDouble(requestResultHashTable.Rows[i]["预交款ID"].ToString()),
                            Expense = DoubleHelper.ChangeObjToDouble(requestResultHashTable.Rows[i]["扣减预交款"].ToString()),
                            Operation = "扣款"
                        };
                        if (withPatient)
                        {
                            // BaseInfo and CaseModel are created up front so the lines below can
                            // assign into them.
                            PatientModel patientModel = new PatientModel
                            {
                                BaseInfo = new PatientBaseInfoModel(),
                                CaseModel = new CaseModel()
                            };
                            // The patient number comes from 患者ID, and both the case number and the
                            // patient code are "ZB" followed by it: a number of 1024 gives
                            // "ZB1024".
                            patientModel.BaseInfo.PatientNum = Convert.ToDouble(requestResultHashTable.Rows[i]["患者ID"].ToString());
                            patientModel.BaseInfo.Name = requestResultHashTable.Rows[i]["患者姓名"].ToString();
                            patientModel.CaseModel.CaseNumber = patientModel.BaseInfo.PatientCode = "ZB" + patientModel.BaseInfo.PatientNum;
                            dt.PatientModel = patientModel;
                        }
                        result.Add(dt);
                    }
                }
                else
                {
                    // On a status other than "1", the list stays empty and the server's message is
                    // shown.
                    Singleton<ToastHelper>.Instance.ts(requestResultHash["b"].ToString());
                }

            }
            catch (Exception err)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", err);
            }
            return result;
        }

        // 获取GroupingTypeCharge列表
        public static ObservableCollection<TypeChargeMappingModel> GetListInType_GroupByDoctorAndDate(DateTime startTime, DateTime endTime, string doctorID)
        {
            // Unlike the charge list, this grouping checks no viewing right before requesting.
            ObservableCollection<TypeChargeMappingModel> result = new ObservableCollection<TypeChargeMappingModel>();
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // Both ends of the range are required and use English parameter names; EndDate
                // gets the same one-day shift, so a range ending on the 5th sends the 6th.
                RequestHelper.AddParamToList("StartDate", startTime.ToString("yyyy-MM-dd"));
                RequestHelper.AddParamToList("EndDate", endTime.AddDays(1).ToString("yyyy-MM-dd"));
                // An empty ID or "0" sends no DoctorID filter.
                if (!String.IsNullOrEmpty(doctorID) && doctorID != "0")
                {
                    RequestHelper.AddParamToList("DoctorID", doctorID);
                }

                string requestResult = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Charge/GetChargeInType");
                Hashtable requestResultHash = RequestHelper.StringToHashtable(requestResult);
                if (requestResultHash["a"].ToString() == "1")
                {
                    DataTable requestResultHashTable = RequestHelper.StringToDataTable(requestResultHash["b"].ToString());
                    for (int i = 0; i < requestResultHashTable.Rows.Count; i++)
                    {
                        TypeChargeMappingModel dt = new TypeChargeMappingModel();
                        // Each row's 日期, 总金额, 医生ID, 医生 and 费用类型 cells fill a
                        // TypeChargeMappingModel as strings through reflection.
                        Hashtable hashNameMapKeyName = new Hashtable
                        {
                            {"日期","ChargeDate"},
                            {"总金额", "TotalPrice"},
                            {"医生ID", "DoctorID"},
                            {"医生", "DoctorName"},
                            {"费用类型", "ChargeType"}
                        };
                        foreach (DictionaryEntry item in hashNameMapKeyName)
                        {
                            string val = requestResultHashTable.Rows[i][item.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(item.Value.ToString(), val, dt);
                        }
                        //不要小时数，要年月日
                        dt.ChargeDate = DateTimeHelper.ChangeDTStrToDateStr(dt.ChargeDate);
                        result.Add(dt);
                    }
                }
                else
                {
                    Singleton<ToastHelper>.Instance.ts(requestResultHash["b"].ToString());
                }

            }
            catch (Exception err)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", err);
            }
            return result;
        }

        // 获取GroupingTypeCharge列表
        public static ObservableCollection<TypeChargeMappingModel> GetListInDetail_GroupByDoctorAndDisposal(DateTime startTime, DateTime endTime, string doctorID)
        {
            // Builds the same request as GetListInType_GroupByDoctorAndDate but posts to
            // Charge/GetChargeInDetail, whose rows carry 处置名称 and 数量 instead of 费用类型 and 日期.
            ObservableCollection<TypeChargeMappingModel> result = new ObservableCollection<TypeChargeMappingModel>();
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("StartDate", startTime.ToString("yyyy-MM-dd"));
                RequestHelper.AddParamToList("EndDate", endTime.AddDays(1).ToString("yyyy-MM-dd"));
                if (!String.IsNullOrEmpty(doctorID) && doctorID != "0")
                {
                    RequestHelper.AddParamToList("DoctorID", doctorID);
                }

                string requestResult = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Charge/GetChargeInDetail");
                Hashtable requestResultHash = RequestHelper.StringToHashtable(requestResult);
                if (requestResultHash["a"].ToString() == "1")
                {
                    DataTable requestResultHashTable = RequestHelper.StringToDataTable(requestResultHash["b"].ToString());
                    for (int i = 0; i < requestResultHashTable.Rows.Count; i++)
                    {
                        TypeChargeMappingModel dt = new TypeChargeMappingModel();
                        // 处置名称 fills the same ChargeType property that holds 费用类型 in the type
                        // grouping, so one model type serves both lists.
                        Hashtable hashNameMapKeyName = new Hashtable
                        {
                            {"数量","Count"},
                            {"总金额", "TotalPrice"},
                            {"医生ID", "DoctorID"},
                            {"医生", "DoctorName"},
                            {"处置名称", "ChargeType"}
                        };
                        foreach (DictionaryEntry item in hashNameMapKeyName)
                        {
                            string val = requestResultHashTable.Rows[i][item.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(item.Value.ToString(), val, dt);
                        }
                        //不要小时数，要年月日
                        dt.ChargeDate = DateTimeHelper.ChangeDTStrToDateStr(dt.ChargeDate);
                        result.Add(dt);
                    }
                }
                else
                {
                    Singleton<ToastHelper>.Instance.ts(requestResultHash["b"].ToString());
                }

            }
            catch (Exception err)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", err);
            }
            return result;
        }


        // 获取收费合计
        public static ChargeModel GetTotalChargeModel(DateTime? startTime, DateTime? endTime, string patientID, string doctorName, string cashier)
        {
            // Stays null when the rights check fails, when the server reports failure or when the
            // table is empty. With several rows, each overwrites the one before, so the last row
            // is returned.
            ChargeModel result = null;
            // 验证权限，如果没有查看收费的权限则直接返回
            if (!(AuthorityHelper.ValidateAuthorityNoPrompt("查看收费") ||
                AuthorityHelper.ValidateAuthorityNoPrompt("查看收费对账")))
            {
                return result;
            }
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // The filters follow the charge-list rules: optional bounds, the end date shifted
                // one day, and 全部 dropping the doctor or cashier filter. No 本次总欠款 is sent here.
                if (startTime != null)
                {
                    RequestHelper.AddParamToList("起始日期", ((DateTime)startTime).ToString("yyyy-MM-dd"));
                }
                if (endTime != null)
                {
                    RequestHelper.AddParamToList("终止日期", ((DateTime)endTime).AddDays(1).ToString("yyyy-MM-dd"));
                }
                if(!String.IsNullOrEmpty(doctorName) && doctorName!="全部")
                {
                    RequestHelper.AddParamToList("医生名称", doctorName);
                }
                if (!String.IsNullOrEmpty(cashier) && cashier != "全部")
                {
                    RequestHelper.AddParamToList("收款人", cashier);
                }
                RequestHelper.AddParamToList("患者ID", patientID);

                string requestResult = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Charge/GetTotalChargeModel");
                Hashtable requestResultHash = RequestHelper.StringToHashtable(requestResult);
                if (requestResultHash["a"].ToString() == "1")
                {
                    DataTable requestResultHashTable = RequestHelper.StringToDataTable(requestResultHash["b"].ToString());
                    for (int i = 0; i < requestResultHashTable.Rows.Count; i++)
                    {
                        // Rows map exactly as in GetDataListFromDB without the patient part. An
                        // exception in a row leaves result at the previous row's model, or null.
                        ChargeModel dt = new ChargeModel();
                        Hashtable hashNameMapKeyName = new Hashtable
                        {
                            {"收费ID", "ChargeID"},
                            {"本次费用", "ThisCost"},
                            {"优惠金额", "Privilege"},
                            {"整单折扣", "Discount"},
                            {"上次总欠款", "FinallyOwe_Last"},
                            {"扣减社保卡", "UseSocialSecurity"},
                            {"合计应收", "FinallyShouldPay"},
                            {"本次实收", "TotalPay"},
                            {"找零", "KeepChange"},
                            {"本次总欠款", "FinallyOwe"},
                            {"优惠活动", "DiscountAction"},
                            {"收款时间", "ChargeTimeStr"},
                            {"收款方式", "PayType"},
                            {"收费状态", "ChargeState"},
                            {"备注", "Remark"},
                            {"作废原因", "DeleteReason"}
                        };
                        foreach (DictionaryEntry item in hashNameMapKeyName)
                        {
                            string val = requestResultHashTable.Rows[i][item.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(item.Value.ToString(), val, dt);
                        }
                        dt.FinallyCost = Convert.ToDouble(requestResultHashTable.Rows[i]["优惠后总金额"].ToString());
                        dt.Doctor = new EmployeeModel()
                        {
                            Name = requestResultHashTable.Rows[i]["医生名称"].ToString(),
                            ID = DoubleHelper.ChangeObjToDouble(requestResultHashTable.Rows[i]["医生ID"])
                        };
                        dt.Cashier = new EmployeeModel()
                        {
                            Name = requestResultHashTable.Rows[i]["收款人"].ToString(),
                            ID = DoubleHelper.ChangeObjToDouble(requestResultHashTable.Rows[i]["收款人ID"])
                        };
                        dt.UsePrecharge = new PreChargeModel()
                        {
                            PreChargeID = DoubleHelper.ChangeObjToDouble(requestResultHashTable.Rows[i]["预交款ID"].ToString()),
                            Expense = DoubleHelper.ChangeObjToDouble(requestResultHashTable.Rows[i]["扣减预交款"].ToString()),
                            Operation = "扣款"
                        };
                        result = dt;
                    }
                }
                else
                {
                    Singleton<ToastHelper>.Instance.ts(requestResultHash["b"].ToString());
                }

            }
            catch (Exception err)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", err);
            }
            return result;
        }

        // 向数据库插入数据chargeDetail
        public static bool Insert_detatil(ChargeDetailModel data)
        {
            // Sends one charge line item and returns true only on status "1"; failures are shown
            // or logged as in the other writes.
            bool result = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // The parameter names match the property names except ChargeStatus, which reads
                // ChargeState.
                Hashtable requestData = new Hashtable
                {
                    {"ChargeID", "ChargeID"},
                    {"ChargeStatus", "ChargeState"},
                    {"Name", "Name"},
                    {"Price", "Price"},
                    {"Count", "Count"},
                    {"TotalPrice", "TotalPrice"}
                };
                foreach (DictionaryEntry item in requestData)
                {
                    string modelValue = ReflectHelper.GetModelValue(item.Value.ToString(), data);
                    RequestHelper.AddParamToList(item.Key.ToString(), modelValue);
                }

                // HospitalEncode is added as it is, while PatientEncode is turned into a string
                // first.
                RequestHelper.AddParamToList("HospitalID", data.HospitalEncode);
                RequestHelper.AddParamToList("PatientID", data.PatientEncode.ToString());  
                string requestResult = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Charge/Insert_detail");
                Hashtable requestResultHash = JsonHelper.StringToHashtable(requestResult);
                if (requestResultHash["a"].ToString() == "1")
                {
                    return true;
                }
                Singleton<ToastHelper>.Instance.ts(requestResultHash["b"].ToString());
            }
            catch (Exception err)
            {
                LogHelper.CreateLog("向数据库插入处置记录失败", err);
            }
            return result;
        }



        // 以收费号查询收费明细
        public static ObservableCollection<ChargeDetailModel> GetDataListFromDB_detail(double chargeID)
        {
            // Empty when rights are missing, on failure or when there are no rows; otherwise it
            // holds the line items returned for this charge ID.
            ObservableCollection<ChargeDetailModel> result = new ObservableCollection<ChargeDetailModel>();
            // 验证权限，如果没有查看收费的权限则直接返回
            if (!(AuthorityHelper.ValidateAuthorityNoPrompt("查看收费") ||
                AuthorityHelper.ValidateAuthorityNoPrompt("查看收费对账")))
            {
                return result;
            }
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // The ID is a double sent through ToString, so 37 is sent as "37" and a fractional
                // ID keeps its decimals.
                RequestHelper.AddParamToList("ChargeID", chargeID.ToString());
                string requestResult = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Charge/GetInfos_detail");
                Hashtable requestResultHash = RequestHelper.StringToHashtable(requestResult);
                if (requestResultHash["a"].ToString() == "1")
                {
                    DataTable requestResultHashTable = RequestHelper.StringToDataTable(requestResultHash["b"].ToString());
                    for (int i = 0; i < requestResultHashTable.Rows.Count; i++)
                    {
                        ChargeDetailModel dt = new ChargeDetailModel();
                        // Reads the same six columns that Insert_detatil writes, with ChargeStatus
                        // again landing in ChargeState.
                        Hashtable hashNameMapKeyName = new Hashtable
                        {
                            {"ChargeID", "ChargeID"},
                            {"ChargeStatus", "ChargeState"},
                            {"Name", "Name"},
                            {"Price", "Price"},
                            {"Count", "Count"},
                            {"TotalPrice", "TotalPrice"}
                        };
                        foreach (DictionaryEntry item in hashNameMapKeyName)
                        {
                            string val = requestResultHashTable.Rows[i][item.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(item.Value.ToString(), val, dt);
                        }
                        result.Add(dt);
                    }
                }
                else
                {
                    Singleton<ToastHelper>.Instance.ts(requestResultHash["b"].ToString());
                }

            }
            catch (Exception err)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", err);
            }
            return result;
        }

        // 以患者ID查询收费明细
        public static ObservableCollection<ChargeDetailModel> GetDataListFromDB_detail_bYpatientID(string patientID)
        {
            // Works like the charge-ID query but filters by a patient ID string, which is sent
            // unconverted, even when null or empty, to its own endpoint.
            ObservableCollection<ChargeDetailModel> result = new ObservableCollection<ChargeDetailModel>();
            // 验证权限，如果没有查看收费的权限则直接返回
            if (!(AuthorityHelper.ValidateAuthorityNoPrompt("查看收费") ||
                AuthorityHelper.ValidateAuthorityNoPrompt("查看收费对账")))
            {
                return result;
            }
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("PatientID", patientID);
                string requestResult = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Charge/GetDataListFromDB_detail_bYpatientID");
                Hashtable requestResultHash = RequestHelper.StringToHashtable(requestResult);
                if (requestResultHash["a"].ToString() == "1")
                {
                    DataTable requestResultHashTable = RequestHelper.StringToDataTable(requestResultHash["b"].ToString());
                    for (int i = 0; i < requestResultHashTable.Rows.Count; i++)
                    {
                        ChargeDetailModel dt = new ChargeDetailModel();
                        // The mapping is identical to the charge-ID query, so line items from both
                        // queries have the same shape.
                        Hashtable hashNameMapKeyName = new Hashtable
                        {
                            {"ChargeID", "ChargeID"},
                            {"ChargeStatus", "ChargeState"},
                            {"Name", "Name"},
                            {"Price", "Price"},
                            {"Count", "Count"},
                            {"TotalPrice", "TotalPrice"}
                        };
                        foreach (DictionaryEntry item in hashNameMapKeyName)
                        {
                            string val = requestResultHashTable.Rows[i][item.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(item.Value.ToString(), val, dt);
                        }
                        result.Add(dt);
                    }
                }
                else
                {
                    Singleton<ToastHelper>.Instance.ts(requestResultHash["b"].ToString());
                }

            }
            catch (Exception err)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", err);
            }
            return result;
        }
    }
}
