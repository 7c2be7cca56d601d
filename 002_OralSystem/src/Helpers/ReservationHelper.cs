/*
 * Queries, saves and deletes appointments through the Reservation endpoints. The query builds its
 * filters from optional arguments, then maps each returned row into a Reservation_Model by column
 * name, building the dentist separately as an EmployeeModel. InsertOrUpdate flattens a model back
 * into r_-prefixed parameters, converting the stored date and time strings with DateTimeHelper.
 * All three calls send the Token and treat "a" equal to "1" as success.
 */
using OralSystem.Models;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;

namespace OralSystem.Helpers
{
    /// <summary>
    ///挂号预约信息Helper类
    /// </summary>
    internal class ReservationHelper
    {
        public static ObservableCollection<Reservation_Model> GetDataListFromDB(DateTime? startTime, DateTime? endTime, string doctorID = null, string eventName = null)
        {
            // Each filter is sent only when set. Dates are sent as yyyy-MM-dd, the dentist unless
            // it is null or "0", and the event unless it is null or 全部. For example,
            // GetDataListFromDB(today, null, "0", "全部") sends just the Token and r_start. A
            // refusal returns an empty list without a prompt, and an exception keeps the rows
            // mapped before it.
            ObservableCollection<Reservation_Model> regMdlLst = new ObservableCollection<Reservation_Model>();
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                if (startTime.HasValue)
                {
                    RequestHelper.AddParamToList("r_start", startTime.Value.ToString("yyyy-MM-dd"));
                }
                if (endTime.HasValue)
                {
                    RequestHelper.AddParamToList("r_end", endTime.Value.ToString("yyyy-MM-dd"));
                }
                if (doctorID != null && doctorID != "0")
                {
                    RequestHelper.AddParamToList("r_dentist_id", doctorID);
                }
                if (eventName != null && eventName != ("全部"))
                {
                    RequestHelper.AddParamToList("r_e", eventName);
                }
                string jsonResult = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Reservation/reservation_select");
                System.Collections.Hashtable hashtable = RequestHelper.StringToHashtable(jsonResult);
                if (hashtable["a"].ToString() == "1")
                {
                    DataTable dt = RequestHelper.StringToDataTable(hashtable["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Reservation_Model reservation_model = new Reservation_Model();
                        // Maps columns to properties for the scalar fields. Every value, dates and
                        // times included, is passed to ReflectHelper.SetModelValue as a string. A
                        // missing column throws.
                        Hashtable valueList = new Hashtable
                        {
                            {"预约编号", "reservation_id"},
                            {"患者姓名", "reservation_patient"},
                            {"患者性别", "reservation_sex"},
                            {"预约日期", "reservation_date"},
                            {"预约事项", "reservation_event"},
                            {"患者电话", "reservation_phone"},
                            {"预约状态", "reservation_status"},
                            {"预约备注", "reservation_remark"},
                            {"起始时间", "reservation_time_start"},
                            {"终止时间", "reservation_time_end"}
                        };
                        foreach (DictionaryEntry entry in valueList)
                        {
                            string fieldValue = dt.Rows[i][entry.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(entry.Value.ToString(), fieldValue, reservation_model);
                        }
                        // The dentist's name and ID come from separate columns. The ID goes
                        // through DoubleHelper.ChangeObjToDouble instead of the string map.
                        reservation_model.reservation_dentist = new EmployeeModel
                        {
                            Name = dt.Rows[i]["主治医师"].ToString(),
                            ID = DoubleHelper.ChangeObjToDouble(dt.Rows[i]["主治医师ID"])
                        };
                        regMdlLst.Add(reservation_model);
                    }
                }
            }
            catch (Exception err)
            {
                LogHelper.CreateLog("从数据库获取信息失败", err);
            }
            return regMdlLst;
        }


        public static bool InsertOrUpdate(Reservation_Model data)
        {
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                if (data != null)
                {
                    // r_srid carries reservation_id as text. Both inserting and updating go
                    // through the one endpoint below.
                    RequestHelper.AddParamToList("r_srid", data.reservation_id.ToString());
                }
                RequestHelper.AddParamToList("r_patient", data.reservation_patient);
                RequestHelper.AddParamToList("r_sex", data.reservation_sex);
                RequestHelper.AddParamToList("r_phone", data.reservation_phone);
                RequestHelper.AddParamToList("r_event", data.reservation_event);
                RequestHelper.AddParamToList("r_dentist", data.reservation_dentist.Name);
                RequestHelper.AddParamToList("r_dentist_id", data.reservation_dentist.ID.ToString());
                // DateTimeHelper reduces the date and the times to separate date and time strings,
                // so r_date, r_time_start and r_time_end are sent as independent parameters.
                string strWkday = DateTimeHelper.ChangeDTStrToDateStr(data.reservation_date);
                RequestHelper.AddParamToList("r_date", strWkday);
                string strSrTime = DateTimeHelper.ChangeDTStrToTimeStr(data.reservation_time_start);
                string strEmTime = DateTimeHelper.ChangeDTStrToTimeStr(data.reservation_time_end);
                RequestHelper.AddParamToList("r_time_start", strSrTime);
                RequestHelper.AddParamToList("r_time_end", strEmTime);
                RequestHelper.AddParamToList("r_remark", data.reservation_remark);
                RequestHelper.AddParamToList("r_status", data.reservation_status);
                string jsonResult = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Reservation/reservation_InsertOrUpdate");
                System.Collections.Hashtable hashtable = JsonHelper.StringToHashtable(jsonResult);
                // A refusal gives false without showing the server message. An exception is logged
                // and also gives false.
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

        public static bool Delete(string id)
        {
            // Deletes without a confirmation prompt, unlike HospitalHelper.Delete. Any refusal or
            // exception leaves the result false, with no message shown.
            bool returnValue = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("r_srid", id);
                string jsonResult = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Reservation/reservation_delete");
                System.Collections.Hashtable hashtable = JsonHelper.StringToHashtable(jsonResult);
                if (hashtable["a"].ToString() == "1")
                {
                    returnValue = true;
                }
            }
            catch (Exception err)
            {
                LogHelper.CreateLog("向数据库保存患者信息失败", err);
            }
            return returnValue;

        }

    }
}
