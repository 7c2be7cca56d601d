/*
 * Fetches per-doctor performance rows for a date range and turns them into EP_PatientNumberModel
 * items. The action argument does double duty: it names the EmployeePerformance endpoint and
 * selects which table columns are copied into which model properties. This lets the three reports
 * share one model type. Each mapped cell is passed as text, together with its property name, to
 * ReflectHelper.SetModelValue; properties not in the map are not touched.
 */
using Newtonsoft.Json;
using OralSystem.Models;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;


namespace OralSystem.Helpers
{
    /// <summary>
    /// 员工工作量统计，即医生业绩统计（员工工作量；员工就诊量；员工收费统计；）
    /// 医生工作量：就诊量统计，主要数据为收费额，次要数据为处方数
    /// 员工收费统计：主要数据为收费额，按医生统计（指定医生就诊后以该医生名义收到的款项）
    /// </summary>
    public class EmployeePerformanceHelper
    {
        /// <summary>
        /// On a server error the returned list is empty; on an exception it holds the rows built
        /// before the failure.
        /// </summary>
        public static ObservableCollection<EP_PatientNumberModel> GetPatientNumber(DateTime startTime,DateTime endTime,string doctorID,string action)
        {
            ObservableCollection<EP_PatientNumberModel> resList = new ObservableCollection<EP_PatientNumberModel>();
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("StartDate", startTime.ToString("yyyy-MM-dd"));
                // The end date goes out one day after endTime, while startTime is sent unchanged.
                RequestHelper.AddParamToList("EndDate", endTime.AddDays(1).ToString("yyyy-MM-dd"));
                // A doctorID that is null, empty or "0" sends no DoctorID parameter at all.
                if (!string.IsNullOrEmpty(doctorID) && doctorID != "0")
                {
                    RequestHelper.AddParamToList("DoctorID", doctorID);
                }
                string requestStr = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), string.Format(
                    "EmployeePerformance/{0}",action));
                Hashtable res = RequestHelper.StringToHashtable(requestStr);
                if (res["a"].ToString() == "1")     //如果成功获取到
                {
                    DataTable dt = RequestHelper.StringToDataTable(res["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        EP_PatientNumberModel ep = new EP_PatientNumberModel();
                        Hashtable propertyList = new Hashtable();
                        // An action other than the three cases leaves the map empty, so each row
                        // still adds a model with no values set.
                        switch(action)
                        {
                            case "EP_PatientNumber":
                                // Keys are DataTable column names and values are model property
                                // names. EP_PatientNumber carries the total fee, while EP_Workload
                                // carries the visit date in its place.
                                propertyList = new Hashtable()    //DataTable列名，Model字段名
                                {
                                    {"DoctorID" ,"DoctorID" },
                                    {"本次就诊医生" ,"DoctorName" },
                                    {"初诊" ,"FirstNumber" },
                                    {"复诊" ,"SecondNumber" },
                                    {"就诊总人数" ,"TotalNumber" },
                                    {"总费用" ,"TotalPrice" },
                                };
                                break;
                            case "EP_Workload":
                                propertyList = new Hashtable()    //DataTable列名，Model字段名
                                {
                                    {"DoctorID" ,"DoctorID" },
                                    {"本次就诊医生" ,"DoctorName" },
                                    {"初诊" ,"FirstNumber" },
                                    {"复诊" ,"SecondNumber" },
                                    {"就诊总人数" ,"TotalNumber" },
                                    {"TreatDate" ,"Date" },
                                };
                                break;
                            case "EP_Income":
                                // EP_Income reads its doctor from differently named columns (医生ID,
                                // 医生名称) and has no visit counts.
                                propertyList = new Hashtable()    //DataTable列名，Model字段名
                                {
                                    {"医生ID" ,"DoctorID" },
                                    {"医生名称" ,"DoctorName" },
                                    {"总费用" ,"TotalPrice" },
                                    {"Date" ,"Date" },
                                };
                                break;
                            default:break;
                        }
                        
                        foreach (DictionaryEntry kv in propertyList)
                        {
                            // A column named in the map but absent from the table makes the
                            // DataTable indexer throw. The catch then logs it and returns the rows
                            // built so far.
                            string curVal = dt.Rows[i][kv.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(kv.Value.ToString(), curVal, ep);
                        }
                        resList.Add(ep);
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
