/*
 * Fetches patient records with their discounted total cost and current debt from the server, and
 * turns each returned row into a PatientStatisticsModel that wraps a PatientModel.
 * GetPatientInfoList fills RequestHelper's shared parameter list, converts it into the request
 * hashtable and sends it. The reply is read as a hashtable: when its "a" entry is "1", "b" is
 * parsed as a table, and otherwise "b" goes to AppPromptHelper.ServerResponseHandler. Any
 * exception is logged, and the rows built before it are returned.
 */
using OralSystem.Models;
using System;
using System.Collections.ObjectModel;

namespace OralSystem.Helpers
{
    class CommonQueryHelper
    {
        public static ObservableCollection<PatientStatisticsModel> GetPatientInfoList(DateTime? startTime = null, DateTime? endTime = null)
        {
            var DataList = new ObservableCollection<PatientStatisticsModel>();
            // A throw inside the loop, such as a registration time that doesn't parse, ends the
            // loop; the catch below logs it, and the rows added so far are still returned.
            try
            {
                // The parameter list is shared and static, so it is cleared before anything is
                // added.
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);

                if (startTime.HasValue)
                {
                    RequestHelper.AddParamToList("起始日期", startTime.Value.ToString("yyyy-MM-dd"));
                }
                if (endTime.HasValue)
                {
                    // Only the day is sent, and it is one day later than the one chosen: an end of
                    // day D goes out as D + 1.
                    RequestHelper.AddParamToList("终止日期", (endTime.Value.AddDays(1)).ToString("yyyy-MM-dd"));
                }


                var strRequest = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "CQ_PatientInfo/GetInfos");
                var strRequestResult = RequestHelper.StringToHashtable(strRequest);
                if (strRequestResult["a"].ToString() == "1")
                {
                    var t = RequestHelper.StringToDataTable(strRequestResult["b"].ToString());
                    for (int i = 0; i < t.Rows.Count; i++)
                    {
                        int age = 0;
                        // A null age stays 0; any other value must be an integer string, because
                        // int.Parse throws on "30.5".
                        if (!(t.Rows[i]["年龄"] is DBNull))
                        {
                            age = int.Parse(t.Rows[i]["年龄"].ToString());
                        }

                        var temScm = new PatientStatisticsModel();
                        // Both the patient code and the case number are "ZB" plus the raw patient
                        // number, so 15 gives "ZB15".
                        var temModel = new PatientModel()
                        {
                            BaseInfo = new PatientBaseInfoModel()
                            {
                                PatientCode = "ZB" + t.Rows[i]["患者编号"].ToString(),
                                PatientNum = Convert.ToDouble(t.Rows[i]["患者编号"]),
                                Name = t.Rows[i]["患者姓名"].ToString(),
                                MainDoctor = t.Rows[i]["主治医生"].ToString(),
                                Phone = t.Rows[i]["手机号码"].ToString(),
                                Age = age,
                                Sex = t.Rows[i]["性别"].ToString(),
                                Address = t.Rows[i]["联系地址"].ToString(),
                                VipNumber = t.Rows[i]["会员卡号"].ToString(),
                                VipLevel = t.Rows[i]["会员等级"].ToString(),
                                AddTimeStr = Convert.ToDateTime(t.Rows[i]["登记时间"].ToString()).ToString("yyyy-MM-dd"),
                                AddTime = Convert.ToDateTime(t.Rows[i]["登记时间"].ToString()),
                                Source = t.Rows[i]["患者来源"].ToString(),
                                DisposalType = t.Rows[i]["患者类型"].ToString(),
                            },
                            CaseModel = new CaseModel()
                            {
                                CaseNumber = "ZB" + t.Rows[i]["患者编号"].ToString()
                            }
                        };

                        var itemTotalCostStr = t.Rows[i]["优惠后总金额"].ToString();
                        var itemFinallyOweStr = t.Rows[i]["当前欠款"].ToString();
                        // An empty cost keeps the default. A value that isn't a number skips this
                        // patient through continue, which leaves the patient out of the list. The
                        // debt below follows the same rule.
                        if (!string.IsNullOrEmpty(itemTotalCostStr))
                        {
                            try
                            {
                                temScm.FinallyCost = Convert.ToDouble(itemTotalCostStr);
                            }
                            catch (Exception) { continue; }
                        }
                        if (!string.IsNullOrEmpty(itemFinallyOweStr))
                        {
                            try
                            {
                                temScm.FinallyOwe = Convert.ToDouble(itemFinallyOweStr);
                            }
                            catch (Exception) { continue; }
                        }


                        temScm.PatientInfo = temModel;
                        DataList.Add(temScm);
                    }
                }
                else
                {
                    AppPromptHelper.ServerResponseHandler(strRequestResult["b"].ToString());
                }

            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取信息失败", ex);
            }
            return DataList;
        }
    }
}
