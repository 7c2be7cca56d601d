/*
 * Loads the clinic's reconciliation rows for a date range, producing one ClinicReconciliationModel
 * per returned row. Each model holds receipts, debt payments, refunds, prepaid refunds and
 * top-ups, total income, total expense and balance. Columns are copied by name into properties
 * through ReflectHelper.SetModelValue, and the date is normalized afterwards. A server error is
 * shown in a message box and an exception is logged; either way the rows built so far are
 * returned.
 */
using GalaSoft.MvvmLight.Messaging;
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
    /// 诊所每日收支统计（对账）的相关内容
    /// </summary>
    public class ReconciliationHelper
    {
        public static ObservableCollection<ClinicReconciliationModel> GetReconciliation(DateTime startTime, DateTime endTime)
        {
            ObservableCollection<ClinicReconciliationModel> resList = new ObservableCollection<ClinicReconciliationModel>();
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("StartDate", startTime.ToString("yyyy-MM-dd"));
                // Both dates are required here, unlike the nullable ranges in the other helpers.
                // endTime is sent one day later than chosen, while startTime is sent as chosen.
                RequestHelper.AddParamToList("EndDate", endTime.AddDays(1).ToString("yyyy-MM-dd"));
                string requestStr = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), string.Format(
                    "ClinicReconciliation/GetReconciliation"));
                Hashtable res = RequestHelper.StringToHashtable(requestStr);
                if (res["a"].ToString() == "1")     //如果成功获取到
                {
                    DataTable dt = RequestHelper.StringToDataTable(res["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        ClinicReconciliationModel ep = new ClinicReconciliationModel();
                        // Every column in this map must be present in the returned table. A
                        // missing one makes the indexer throw, and the catch then returns only the
                        // rows already added.
                        Hashtable propertyList = new Hashtable()    //DataTable列名，Model字段名
                        {
                            {"日期","DateTime" },
                            {"实收","ChargeIncome" },
                            {"收欠款","ChargeOwn" },
                            {"退款","Output" },
                            {"预收费退还","PreChargeOutput" },
                            {"预收费充值","PreChargeIncome" },
                            {"总收入","Income" },
                            {"总支出","Expend" },
                            {"结余","TotalBalance" }
                        };
                        foreach (DictionaryEntry kv in propertyList)
                        {
                            string curVal = dt.Rows[i][kv.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(kv.Value.ToString(), curVal, ep);
                        }
                        // The raw date text set by the map is replaced with its date-only form.
                        ep.DateTime = DateTimeHelper.ChangeDTStrToDateStr(ep.DateTime);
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
