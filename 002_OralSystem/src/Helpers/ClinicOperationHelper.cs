/*
 * Builds chart series for clinic operations between two optional dates: income or expense totals,
 * and patient counts. Each method first creates one ClinicOperationModel for each label from
 * DateTimeHelper.GetDTListFromPeriod. It then posts a request built through RequestHelper's static
 * parameter calls. Each returned row's value is copied onto the placeholder whose DateTime text
 * matches the row's date. Placeholders that no row matches keep their starting Value, so the
 * series has a point for every label even when the server returns nothing. A server error is shown
 * in a message box and an exception is logged; in both cases the placeholder list is still
 * returned.
 */
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using OralSystem.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;


namespace OralSystem.Helpers
{
    class ClinicOperationHelper
    {
        #region 收入/支出
        /// <summary>
        /// 获取收入/支出统计列表
        /// 数字为0的，Value保持为0
        /// 数字不为0的，取出相应部分返回，并赋值
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static ObservableCollection<ClinicOperationModel> GetIncomeOrExpendList(DateTime? startTime,DateTime? endTime,bool isIncome)
        {
            // The list is filled with placeholders before any request, so a failed or empty
            // response still yields one entry per label.
            ObservableCollection<ClinicOperationModel> resList= new ObservableCollection<ClinicOperationModel>();
            List<string> monList = DateTimeHelper.GetDTListFromPeriod(startTime, endTime);
            foreach (string mon in monList)
            {
                resList.Add(new ClinicOperationModel()
                {
                    DateTime = mon
                });
            }

            try
            {
                // Parameters are gathered through static RequestHelper calls rather than a local
                // collection. The order must be InitParamList, then the AddParamToList calls, then
                // ChangeParamListToHashtable. The Token is added first on each request in these
                // helpers.
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // Either bound may be null, and a null bound is simply left out of the parameters.
                if (startTime != null)
                {
                    RequestHelper.AddParamToList("起始日期", startTime.Value.ToString("yyyy-MM-dd"));
                }
                if (endTime != null)
                {
                    // The end date is sent one day after the chosen day, while the start date is
                    // sent as chosen.
                    RequestHelper.AddParamToList("终止日期", endTime.Value.AddDays(1).ToString("yyyy-MM-dd"));
                }
                string requestStr;
                if (isIncome)
                {
                    // isIncome picks only the endpoint and the TypeName; the parameters are the
                    // same for both.
                    requestStr = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "ClinicOperation/GetIncome");
                }
                else
                {
                    requestStr = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "ClinicOperation/GetExpend");
                }
                
                Hashtable res = RequestHelper.StringToHashtable(requestStr);
                // The reply carries a status under "a" and a payload under "b". On "1" the payload
                // is the serialized table; otherwise it is a message that is shown to the user.
                if (res["a"].ToString() == "1")     //如果成功获取到
                {
                    DataTable dt = RequestHelper.StringToDataTable(res["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        //变量如下
                        ClinicOperationModel data = new ClinicOperationModel();
                        if (isIncome)
                        {
                            data.TypeName = "收入";
                        }
                        else
                        {
                            data.TypeName = "支出";
                        }
                        data.Value = Convert.ToDouble(dt.Rows[i]["总金额"].ToString());
                        // The row date is normalized with ChangeDTStrToDateStr so its text can
                        // equal a placeholder label. A row whose date matches no label is dropped,
                        // and if two rows share a date the later row's value wins.
                        data.DateTime = DateTimeHelper.ChangeDTStrToDateStr(dt.Rows[i]["日期"].ToString());
                        //赋值
                        foreach (ClinicOperationModel datac in resList.Where(p => p.DateTime == data.DateTime))
                        {
                            datac.Value = data.Value;
                        }
                    }
                }
                else
                {
                    MessageBox.Show(res["b"].ToString());
                }
            }
            catch (Exception e)
            {
                LogHelper.CreateLog("查询失败", e);
            }
            return resList;
        }
        #endregion

        #region 就诊总人数
        /// <summary>
        /// 获取就诊总人数列表
        /// 数字为0的，Value保持为0
        /// 数字不为0的，取出相应部分返回，并赋值
        /// isFirstVisit=null 查询总人数
        /// isFirstVisit=true 查询初诊人数
        /// isFirstVisit=false 查询复诊人数
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static ObservableCollection<ClinicOperationModel> GetPatientCountList(DateTime? startTime, DateTime? endTime,bool? isFirstVisit = null)
        {
            // Follows the same placeholder-then-fill pattern as the income and expense query
            // above.
            ObservableCollection<ClinicOperationModel> resList = new ObservableCollection<ClinicOperationModel>();
            List<string> monList = DateTimeHelper.GetDTListFromPeriod(startTime, endTime);
            foreach (string mon in monList)
            {
                resList.Add(new ClinicOperationModel()
                {
                    DateTime = mon
                });
            }

            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                if (startTime != null)
                {
                    RequestHelper.AddParamToList("起始日期", startTime.Value.ToString("yyyy-MM-dd"));
                }
                if (endTime != null)
                {
                    RequestHelper.AddParamToList("终止日期", endTime.Value.AddDays(1).ToString("yyyy-MM-dd"));
                }
                // A null isFirstVisit leaves the 就诊情况 parameter out entirely; true sends 初诊 and
                // false sends 复诊.
                if (isFirstVisit != null)
                {
                    if (isFirstVisit.Value == true)
                    {
                        RequestHelper.AddParamToList("就诊情况", "初诊");
                    }
                    else
                    {
                        RequestHelper.AddParamToList("就诊情况", "复诊");
                    }
                }

                string requestStr = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "ClinicOperation/GetPatientCount");
                Hashtable res = RequestHelper.StringToHashtable(requestStr);
                if (res["a"].ToString() == "1")     //如果成功获取到
                {
                    DataTable dt = RequestHelper.StringToDataTable(res["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        //变量如下
                        ClinicOperationModel data = new ClinicOperationModel();
                        data.TypeName = "人数";
                        data.Value = Convert.ToDouble(dt.Rows[i]["人数"].ToString());
                        // Unlike the income query, the date text is used exactly as the server
                        // sends it. Matching a placeholder therefore depends on the server
                        // returning the same format as the labels.
                        data.DateTime = dt.Rows[i]["日期"].ToString();
                        //赋值
                        foreach (ClinicOperationModel datac in resList.Where(p => p.DateTime == data.DateTime))
                        {
                            datac.Value = data.Value;
                        }
                    }
                }
                else
                {
                    MessageBox.Show(res["b"].ToString());
                }
            }
            catch (Exception e)
            {
                LogHelper.CreateLog("查询失败", e);
            }
            return resList;
        }
        #endregion

    }
}
