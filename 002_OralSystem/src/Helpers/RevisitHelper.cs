/*
 * Sends revisit records to and from the server through RequestHelper and ReqAndResHelper, and
 * turns the replies into Revisit_Model objects. Every method follows the same sequence:
 * InitParamList, then Token and the other parameters, then ChangeParamListToHashtable and a
 * Request to a "Revisit/..." route. The JSON reply is then read as a Hashtable, and an "a" value
 * of "1" counts as success. The two query methods share one column-to-property table and fill each
 * model by reflection, plus two EmployeeModel objects for dentist and executor. InsertOrUpdate
 * uses the same table in the other direction. Exceptions are logged and become false or a possibly
 * partial list.
 */
using OralSystem.Models;
using so;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;

namespace OralSystem.Helpers
{
    /// <summary>
    /// 回访辅助类
    /// </summary>
    class RevisitHelper
    {
        /// <summary>
        /// 从数据库删除一条信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool Delete(string id, string patientID)
        {
            // flag is never set, so true comes only from the early return on an "a" of "1". A
            // refused reply, a thrown exception or a reply without an "a" entry (whose ToString
            // then throws) all end as false.
            bool flag = false;
            try
            {
                // Parameters go into RequestHelper's list between InitParamList and
                // ChangeParamListToHashtable, and Request sends the hashtable that the last call
                // produces, so these calls must keep this order.
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // Delete is scoped to the revisit's own patient as well as the revisit ID.
                RequestHelper.AddParamToList("患者ID", patientID);
                RequestHelper.AddParamToList("回访ID", id);
                string result = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Revisit/Delete");
                Hashtable table = JsonHelper.StringToHashtable(result);
                if (table["a"].ToString() == "1")
                {
                    return true;
                }
                else
                {
                    // On a refused reply the "b" entry is passed to ts, and the method falls
                    // through to return false.
                    table["b"].ToString().ts();
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a network error inside Request or a missing "a" key, is
                // logged here and gives false.
                LogHelper.CreateLog("删除失败", ex);
            }
            return flag;
        }


        /// <summary>
        /// 向数据库插入记录
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool InsertOrUpdate(Revisit_Model data)
        {
            // The same parameter set is sent whether the record is new or existing. Telling insert
            // from update is left to the "Revisit/InsertOrUpdate" route, and the result is true
            // only for an "a" of "1".
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // Maps request parameter names to Revisit_Model property names, and GetModelValue
                // reads each property by name as a string. A Hashtable enumerates in no fixed
                // order, so the parameters are added in an order unrelated to this listing.
                Hashtable FieldsMapping = new Hashtable()
                {
                    {"回访ID","RevisitID"},
                    {"患者ID","PatientEncode"},
                    {"患者姓名","revisit_patient"},
                    {"就诊时间","revisit_date_r"},
                    {"回访日期","revisit_date"},
                    {"回访状态","revisit_status"},
                    {"回访内容","revisit_content"},
                    {"回访结果","revisit_result"},
                    {"备注","Remark"}
                };
                foreach (DictionaryEntry item in FieldsMapping)
                {
                    string obj = ReflectHelper.GetModelValue(item.Value.ToString(), data);
                    RequestHelper.AddParamToList(item.Key.ToString(), obj);
                }
                // Executor and dentist are nested EmployeeModel objects that the flat mapping
                // cannot reach, so their names and IDs are added one by one. If either object is
                // null, the access throws and the catch returns false.
                RequestHelper.AddParamToList("回访人员", data.revisit_executor.Name);
                RequestHelper.AddParamToList("回访人员ID", data.revisit_executor.ID.ToString());
                RequestHelper.AddParamToList("医师姓名", data.revisit_dentist.Name);
                RequestHelper.AddParamToList("医师ID", data.revisit_dentist.ID.ToString());

                string result = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Revisit/InsertOrUpdate");
                Hashtable table = JsonHelper.StringToHashtable(result);
                if (table["a"].ToString() == "1")
                {
                    return true;
                }
                else
                {
                    // A refused reply returns false without passing "b" to ts, unlike Delete and
                    // the query methods.
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库插入记录失败", ex);
                return false;
            }
        }

        /// <summary>
        /// 从数据库获取所有的回访记录 --- 当前患者
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<Revisit_Model> GetDataListFromDB()  //当前病人的
        {
            // The list is created before the permission check, so every exit, the refused one
            // included, returns an empty collection rather than null.
            ObservableCollection<Revisit_Model> list = new ObservableCollection<Revisit_Model>();

            // ValidateQuery gets two permission names. A result of "false" ends the method before
            // any request is sent, and any other result is sent as the 回访人员ID filter.
            string cZiyuan = AuthorityHelper.ValidateQuery("查看所有的回访信息", "查看指定人员的回访信息");
            string ziyuan = null;
            if (cZiyuan == "false")      //权限受限
            {
                return list;
            }
            else
            {
                ziyuan = cZiyuan;
            }
         
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // The patient filter always comes from PatientHelper's current patient, so only
                // revisits of whichever patient is current at call time are listed.
                RequestHelper.AddParamToList("患者ID", PatientHelper.GetCurrentPatientID_string());
                RequestHelper.AddParamToList("回访人员ID", ziyuan);
                string result = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Revisit/GetInfosDT_CurrentPatient");
                Hashtable table = RequestHelper.StringToHashtable(result);
                if (table["a"].ToString() == "1")
                {
                    DataTable dt = RequestHelper.StringToDataTable(table["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Revisit_Model model = new Revisit_Model();
                        // The keys here are DataTable column names, the same names InsertOrUpdate
                        // sends as parameters, so the two mappings must change together.
                        Hashtable FieldsMapping = new Hashtable()
                       {
                            {"回访ID","RevisitID"},
                            {"患者ID","PatientEncode"},
                            {"患者姓名","revisit_patient"},
                            {"就诊时间","revisit_date_r"},
                            {"回访日期","revisit_date"},
                            {"回访状态","revisit_status"},
                            {"回访内容","revisit_content"},
                            {"回访结果","revisit_result"},
                            {"备注","Remark"}
                        };
                        foreach (DictionaryEntry item in FieldsMapping)
                        {
                            // Indexing a column the table lacks throws, and the catch then returns
                            // the rows already added, so a partial list is possible. A DBNull cell
                            // becomes an empty string through ToString.
                            string p = dt.Rows[i][item.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(item.Value.ToString(), p, model);
                        }
                        // Dentist and executor are rebuilt from their name and ID columns, the
                        // reverse of the four separate parameters InsertOrUpdate sends.
                        // ChangeObjToDouble converts each ID cell.
                        model.revisit_dentist = new EmployeeModel()
                        {
                            Name = dt.Rows[i]["医师姓名"].ToString(),
                            ID = dt.Rows[i]["医师ID"].ChangeObjToDouble()
                        };

                        model.revisit_executor = new EmployeeModel()
                        {
                            Name = dt.Rows[i]["回访人员"].ToString(),
                            ID = dt.Rows[i]["回访人员ID"].ChangeObjToDouble()
                        };

                        list.Add(model);
                    }
                }
                else
                {
                    // When "a" is not "1", no rows are read: "b" goes to ts and the empty list is
                    // returned.
                    table["b"].ToString().ts();
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取信息失败", ex);
            }
            return list;
        }

        /// <summary>
        /// 从数据库获取所有的回访记录
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<Revisit_Model> GetDataListFromDB_All(DateTime? startTime, DateTime? endTime, string patientName, string doctorID, string revisitState)
        {
            // Unlike GetDataListFromDB, there is no AuthorityHelper check and no current-patient
            // filter, so only the arguments narrow the query.
            ObservableCollection<Revisit_Model> list = new ObservableCollection<Revisit_Model>();
          
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // A null date leaves that bound out entirely. A set date is sent as yyyy-MM-dd, so
                // the time of day is dropped; for example, 14:30 on a given day is sent as that
                // day alone.
                if (startTime != null)
                {
                    RequestHelper.AddParamToList("起始日期", ((DateTime)startTime).ToString("yyyy-MM-dd"));
                }
                if (endTime != null)
                {
                    RequestHelper.AddParamToList("终止日期", ((DateTime)endTime).ToString("yyyy-MM-dd"));
                }
                // The patient name is always added, even when null or empty.
                RequestHelper.AddParamToList("患者姓名", patientName);
                // A null, empty or "0" doctor ID adds no dentist filter, so "0" acts as a choice
                // of every dentist.
                if (!String.IsNullOrEmpty(doctorID)&&doctorID!="0")
                {
                    RequestHelper.AddParamToList("医师ID", doctorID);
                }
                // The literal "全部" leaves the state filter out. Any other value, null included, is
                // sent as 回访状态.
                if (revisitState != "全部")
                {
                    RequestHelper.AddParamToList("回访状态", revisitState);
                }
                string result = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Revisit/GetInfosDT_All");
                Hashtable table = RequestHelper.StringToHashtable(result);
                if (table["a"].ToString() == "1")
                {
                    DataTable dt = RequestHelper.StringToDataTable(table["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Revisit_Model model = new Revisit_Model();
                        // Each row becomes a model exactly as in GetDataListFromDB, so both loops
                        // must be kept in step when a column changes.
                        Hashtable FieldsMapping = new Hashtable()
                       {
                            {"回访ID","RevisitID"},
                            {"患者ID","PatientEncode"},
                            {"患者姓名","revisit_patient"},
                            {"就诊时间","revisit_date_r"},
                            {"回访日期","revisit_date"},
                            {"回访状态","revisit_status"},
                            {"回访内容","revisit_content"},
                            {"回访结果","revisit_result"},
                            {"备注","Remark"}
                        };
                        foreach (DictionaryEntry item in FieldsMapping)
                        {
                            string p = dt.Rows[i][item.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(item.Value.ToString(), p, model);
                        }
                        model.revisit_dentist = new EmployeeModel()
                        {
                            Name = dt.Rows[i]["医师姓名"].ToString(),
                            ID = dt.Rows[i]["医师ID"].ChangeObjToDouble()
                        };

                        model.revisit_executor = new EmployeeModel()
                        {
                            Name = dt.Rows[i]["回访人员"].ToString(),
                            ID = dt.Rows[i]["回访人员ID"].ChangeObjToDouble()
                        };

                        list.Add(model);
                    }
                }
                else
                {
                    table["b"].ToString().ts();
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取信息失败", ex);
            }
            return list;
        }
    }
}
