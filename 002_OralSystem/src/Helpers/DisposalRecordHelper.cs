/*
 * Moves dental treatment ("disposal") records between the client and a remote service. The two
 * readers turn a returned table into DisposalRecordModel objects, while the delete,
 * insert-or-update and charge-state calls each send one record. Every method follows the same
 * sequence on RequestHelper's shared parameter list: InitParamList, then AddParamToList for the
 * token and the fields, then ChangeParamListToHashtable handed to ReqAndResHelper.Request with an
 * endpoint path. A reply whose "a" entry is "1" counts as success and its "b" entry holds the
 * data; any other "a" shows "b" to the user. Exceptions are logged and not rethrown, so callers
 * see an empty or partial list, or false.
 */
using OralSystem.Models;
using so;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;

namespace OralSystem.Helpers
{
    public class DisposalRecordHelper
    {
        #region 从数据库获取处置记录信息
        /// <summary>
        /// Lists the current patient's disposal records, limited by what the user may view.
        /// ValidateQuery is given the permission names for viewing all records and for viewing one
        /// doctor's records. A result of "false" ends the call with an empty list before any
        /// request is sent. Any other result becomes the doctor ID sent below, in place of the
        /// argument.
        /// </summary>
        public static ObservableCollection<DisposalRecordModel> GetDataListFromDB(string doctorID = null)
        {
            ObservableCollection<DisposalRecordModel> disposalInfoList = new ObservableCollection<DisposalRecordModel>();
            //开始权限判断
            string returnStr = AuthorityHelper.ValidateQuery("查看所有的处置记录", "查看指定医生的处置记录");
            if (returnStr == "false")
            {
                return disposalInfoList;
            }
            else
            {
                doctorID = returnStr;
            }

            try
            {
                // InitParamList must come first because the parameters live in RequestHelper
                // rather than in this method; the AddParamToList calls that follow are what
                // ChangeParamListToHashtable turns into the request.
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("患者ID", PatientHelper.GetCurrentPatientID_string());
                RequestHelper.AddParamToList("处置医生ID", doctorID);

                string jsonStr = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "DisposalInfo/GetDataInDataTable");
                Hashtable jsonHT = RequestHelper.StringToHashtable(jsonStr);
                // Only when "a" is "1" is "b" read as a serialized DataTable; otherwise "b" is
                // passed to the prompt as the server's message.
                if (jsonHT["a"].ToString() == "1")
                {
                    DataTable dataSource = RequestHelper.StringToDataTable(jsonHT["b"].ToString());

                    for (int i = 0; i < dataSource.Rows.Count; i++)
                    {
                        DisposalRecordModel newRecord = new DisposalRecordModel();
                        // Maps each server column name to the model property it fills. Each pair
                        // is applied on its own through ReflectHelper.SetModelValue from the
                        // cell's string form, so the Hashtable's enumeration order does not
                        // matter. A missing column throws and is handled by the outer catch.
                        Hashtable typeHT = new Hashtable()
                        {
                            {"处置记录ID","DisposalNum"},
                            {"患者ID","PatientEncode"},
                            {"处置日期","DisposalDateTimeStr"},
                            {"就诊情况","TreatTime"},
                            {"处置名称","DisposalName"},
                            {"处置说明","DisposalRemark"},
                            {"处置单价","DisposalPrice"},
                            {"牙位ID","TeethPositionEncode"},
                            {"处置数量","DisposalCount"},
                            {"处置总价","DisposalTotalPrice"},
                            {"费用类型","ChargeType"},
                            {"收费状态","ChargeState"},
                        };
                        foreach (DictionaryEntry entry in typeHT)
                        {
                            string columnValue = dataSource.Rows[i][entry.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(entry.Value.ToString(), columnValue, newRecord);
                        }
                        newRecord.Doctor = new EmployeeModel()
                        {
                            Name = dataSource.Rows[i]["处置医生名称"].ToString(),
                            ID = Convert.ToDouble(dataSource.Rows[i]["处置医生ID"].ToString())
                        };

                        disposalInfoList.Add(newRecord);
                    }
                }
                else
                {
                    AppPromptHelper.ts(jsonHT["b"].ToString());
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, and the caller gets whatever was collected before the
                // exception.
                LogHelper.CreateLog("从数据库获取信息失败", ex);
            }
            return disposalInfoList;
        }

        /// <summary>
        /// Cross-patient query that lists records by date range, patient name and doctor. Unlike
        /// GetDataListFromDB, it performs no permission check and does not use the current patient.
        /// A null date leaves that bound out of the request.
        /// </summary>
        public static ObservableCollection<DisposalRecordModel> GetDataListFromDB_All(DateTime? startTime, DateTime? endTime, string patientName, string doctorID)
        {
            ObservableCollection<DisposalRecordModel> disposalInfoList = new ObservableCollection<DisposalRecordModel>();
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                if (startTime != null)
                {
                    RequestHelper.AddParamToList("起始日期", ((DateTime)startTime).ToString("yyyy-MM-dd"));
                }
                if (endTime != null)
                {
                    // The day after endTime is sent, formatted as yyyy-MM-dd so the time of day is
                    // dropped; an end date on day 10 is sent as day 11.
                    RequestHelper.AddParamToList("终止日期", ((DateTime)endTime).AddDays(1.0).ToString("yyyy-MM-dd"));
                }
                // patientName is added even when null or empty; how that is treated is decided by
                // the server.
                RequestHelper.AddParamToList("患者姓名", patientName);
                // "0" is skipped along with null or empty because the query placeholder employees
                // in EmployeeHelper carry ID 0.0, whose ToString is "0". Choosing "全部" therefore
                // sends no doctor filter.
                if (!(String.IsNullOrEmpty(doctorID) || doctorID == "0"))
                {
                    RequestHelper.AddParamToList("处置医生ID", doctorID);
                }

                string jsonStr = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "DisposalInfo/GetDataInDataTable_All");
                Hashtable jsonHT = RequestHelper.StringToHashtable(jsonStr);
                if (jsonHT["a"].ToString() == "1")
                {
                    DataTable dataSource = RequestHelper.StringToDataTable(jsonHT["b"].ToString());

                    for (int i = 0; i < dataSource.Rows.Count; i++)
                    {
                        DisposalRecordModel newRecord = new DisposalRecordModel();
                        // Same column map as GetDataListFromDB, plus the patient name that this
                        // cross-patient result carries.
                        Hashtable typeHT = new Hashtable()
                        {
                            {"处置记录ID","DisposalNum"},
                            {"患者姓名","PatientName"},
                            {"患者ID","PatientEncode"},
                            {"处置日期","DisposalDateTimeStr"},
                            {"就诊情况","TreatTime"},
                            {"处置名称","DisposalName"},
                            {"处置说明","DisposalRemark"},
                            {"处置单价","DisposalPrice"},
                            {"牙位ID","TeethPositionEncode"},
                            {"处置数量","DisposalCount"},
                            {"处置总价","DisposalTotalPrice"},
                            {"费用类型","ChargeType"},
                            {"收费状态","ChargeState"},
                        };
                        foreach (DictionaryEntry entry in typeHT)
                        {
                            string columnValue = dataSource.Rows[i][entry.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(entry.Value.ToString(), columnValue, newRecord);
                        }
                        newRecord.Doctor = new EmployeeModel()
                        {
                            Name = dataSource.Rows[i]["处置医生名称"].ToString(),
                            ID = Convert.ToDouble(dataSource.Rows[i]["处置医生ID"].ToString())
                        };

                        disposalInfoList.Add(newRecord);
                    }
                }
                else
                {
                    AppPromptHelper.ts(jsonHT["b"].ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取信息失败", ex);
            }
            return disposalInfoList;
        }
        #endregion

        #region 从数据库删除处置记录信息
        /// <summary>
        /// Asks the user to confirm first; declining returns false and changes nothing. Returns
        /// true only when the server reports success or the record has number 0.
        /// </summary>
        public static bool DeleteDataFromDB(DisposalRecordModel data)
        {
            if (!AppPromptHelper.PromptWithReturn_delete())
            {
                return false;
            }

            bool ret = false;
            //新增的处置记录 记录号为0，所以点击删除时，无需删除服务器中的信息
            if (data.DisposalNum == 0)
            {
                return true;
            }

            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // The patient ID and record number are both sent, each converted with its own
                // ToString.
                RequestHelper.AddParamToList("患者ID", data.PatientEncode.ToString());
                RequestHelper.AddParamToList("处置记录ID", data.DisposalNum.ToString());

                string jsonStr = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "DisposalInfo/Delete");
                Hashtable jsonHT = JsonHelper.StringToHashtable(jsonStr);
                if (jsonHT["a"].ToString() == "1")
                {
                    return true;
                }
                else
                {
                    AppPromptHelper.ts(jsonHT["b"].ToString());
                }
            }
            catch (Exception ex)
            {
                // Any exception during the request is logged here, and the method returns false.
                LogHelper.CreateLog("向数据库保存处置记录失败", ex);
            }
            return ret;
        }
        #endregion

        #region 向数据库插入处置记录
        /// <summary>
        /// Sends every mapped field of one record to the InsertOrUpdate endpoint, with no
        /// confirmation or permission check. ReflectHelper.GetModelValue reads each property value,
        /// which is sent under the server's column name; this is the reverse of the map the readers
        /// use. Returns true only when "a" is "1". A failure reply is shown to the user and the
        /// method returns false.
        /// </summary>
        public static bool InsertOrUpdate(DisposalRecordModel data)
        {
            bool ret = false;

            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                Hashtable typeHT = new Hashtable()
                {
                    {"处置记录ID","DisposalNum"},
                    {"患者ID","PatientEncode"},
                    {"处置日期","DisposalDateTimeStr"},
                    {"就诊情况","TreatTime"},
                    {"处置名称","DisposalName"},
                    {"处置说明","DisposalRemark"},
                    {"处置单价","DisposalPrice"},
                    {"牙位ID","TeethPositionEncode"},
                    {"处置数量","DisposalCount"},
                    {"处置总价","DisposalTotalPrice"},
                    {"费用类型","ChargeType"},
                    {"收费状态","ChargeState"},
                };
                foreach (DictionaryEntry entry in typeHT)
                {
                    string modelValue = ReflectHelper.GetModelValue(entry.Value.ToString(), data);
                    RequestHelper.AddParamToList(entry.Key.ToString(), modelValue);
                }

                // Besides the full date-time string already sent under 处置日期, a date-only form
                // produced by DateTimeHelper is sent as DisposalDate.
                RequestHelper.AddParamToList("DisposalDate", DateTimeHelper.ChangeDTStrToDateStr(data.DisposalDateTimeStr));
                // data.Doctor must be set. A null Doctor throws here, the catch logs it, and the
                // method returns false.
                RequestHelper.AddParamToList("处置医生名称", data.Doctor.Name);
                RequestHelper.AddParamToList("处置医生ID", data.Doctor.ID.ToString());

                string jsonStr = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "DisposalInfo/InsertOrUpdate");
                Hashtable jsonHT = JsonHelper.StringToHashtable(jsonStr);
                if (jsonHT["a"].ToString() == "1")
                {
                    return true;
                }
                else
                {
                    AppPromptHelper.ts(jsonHT["b"].ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库插入处置记录失败", ex);
            }
            return ret;
        }

        #endregion

        /// <summary>
        /// Sets one record's charge state to "正常收费". It sends only the record ID and that state to
        /// the same InsertOrUpdate endpoint the full save uses, with no other record fields.
        /// Returns true when "a" is "1"; otherwise it prompts with "b", or logs an exception, and
        /// returns false.
        /// </summary>
        public static bool UpdateChargeState(double disposalID)
        {
            bool ret = false;

            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // disposalID is a double, so a whole number such as 12.0 is sent as "12".
                RequestHelper.AddParamToList("处置记录ID", disposalID.ToString());
                RequestHelper.AddParamToList("收费状态", "正常收费");

                string jsonStr = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "DisposalInfo/InsertOrUpdate");
                Hashtable jsonHT = JsonHelper.StringToHashtable(jsonStr);
                if (jsonHT["a"].ToString() == "1")
                {
                    return true;
                }
                else
                {
                    AppPromptHelper.ts(jsonHT["b"].ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库插入处置记录失败", ex);
            }
            return ret;
        }
    }
}
