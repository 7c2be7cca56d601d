/*
 * Saves, deletes and lists visit registrations (TreatmentInfoModel) through the Patient endpoints.
 * InsertOrUpdate sends the visit's ids, costs, number and date. On success it shows a confirmation
 * and broadcasts TreatmentInfoMessageTypes.InsertedOrUpdate through the MvvmLight Messenger.
 * Deletion goes through one private method that takes a visit id and a patient id; DeleteByID and
 * DeleteByPatientId each pass null for the other. Get_TreatmentInfo narrows the query to the
 * current employee when no doctor is given and the user lacks the view-all permission. It then
 * builds each visit's patient, case and doctor models from one wide row.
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
    /// 就诊登记HelperClass
    /// </summary>
    public class TreatRegisterHelper
    {
        /// <summary>
        /// 保存到数据库
        /// </summary>
        /// <param name="treatInfo"></param>
        /// <returns></returns>
        public static bool InsertOrUpdate(TreatmentInfoModel treatInfo)
        {
            // Stays false unless the reply status is "1". A failed status shows nothing, and an
            // exception is only logged.
            bool successFlg = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // A null treatInfo sends only the Token. A missing Patient, BaseInfo or Doctor
                // just leaves that id out; the costs, number and date are sent whenever treatInfo
                // is set.
                if (treatInfo != null)
                {
                    RequestHelper.AddParamToList("ID", treatInfo.ID.ToString());
                    if (treatInfo.Patient != null && treatInfo.Patient.BaseInfo != null)
                    {
                        // The patient is identified by PatientNum, the same number
                        // Get_TreatmentInfo reads from the PatientID column.
                        RequestHelper.AddParamToList("PatientID", treatInfo.Patient.BaseInfo.PatientNum.ToString());
                    }
                    if (treatInfo.Doctor != null)
                    {
                        RequestHelper.AddParamToList("DoctorID", treatInfo.Doctor.ID.ToString());
                    }
                    RequestHelper.AddParamToList("DisposalCost", treatInfo.DisposalCost.ToString());
                    RequestHelper.AddParamToList("PrescriptionCost", treatInfo.PrescriptionCost.ToString());
                    RequestHelper.AddParamToList("TreatNumber", treatInfo.TreatNumber.ToString());
                    // The TreatDate text is normalized to a date string before sending.
                    RequestHelper.AddParamToList("TreatDate", DateTimeHelper.ChangeDTStrToDateStr(treatInfo.TreatDate));
                }

                string requestStr = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Patient/InsertOrUpdateTodayTreatInfo");
                Hashtable res = JsonHelper.StringToHashtable(requestStr);
                if (res["a"].ToString() == "1")     //如果成功获取到
                {
                    MessageBox.Show("保存成功！");
                    // Sent only after a successful save, with a null payload. The token alone
                    // tells recipients registered for it that visit data changed.
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string>(null, AppMessageHelper.TreatmentInfoMessageTypes.InsertedOrUpdate);
                    successFlg = true;
                }
            }
            catch (Exception e)
            {
                LogHelper.CreateLog("向数据库插入患者信息失败", e);
            }
            return successFlg;
        }
        /// <summary>
        /// 从数据库删除今日登记挂号
        /// </summary>
        /// <param name="patientId"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        private static bool Delete(string patientId,string id)
        {
            bool success = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // The public wrappers pass null for the id they do not use, and that null is still
                // added as a parameter.
                RequestHelper.AddParamToList("ID", id);
                RequestHelper.AddParamToList("PatientID", patientId);

                string requestStr = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Patient/DeleteTodayTreatInfo");
                Hashtable res = JsonHelper.StringToHashtable(requestStr);
                // Nothing is shown here on success or failure; callers rely only on the returned
                // flag.
                if (res["a"].ToString() == "1")     //如果成功获取到
                {
                    success = true;
                }
            }
            catch (Exception e)
            {
                LogHelper.CreateLog("向数据库保存患者信息失败", e);
            }
            return success;
        }
        public static bool DeleteByID(string id)
        {
            // Deletes by visit ID, with PatientID sent as null.
            return Delete(null,id);
        }
        public static bool DeleteByPatientId(string patientId)
        {
            // Deletes by patient id, with the visit ID sent as null.
            return Delete(patientId,null);
        }

        /// <summary>
        /// 通过时间段筛选获取就诊记录
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static ObservableCollection<TreatmentInfoModel> Get_TreatmentInfo(DateTime? startTime,DateTime? endTime,string docId = null)
        {
            // On a server error the list stays empty; an exception in the middle of the loop
            // leaves the rows built before it.
            ObservableCollection<TreatmentInfoModel> resList = new ObservableCollection<TreatmentInfoModel>();
            try
            {
                // When no doctor is given and the user lacks the "view all visits" permission,
                // the results are limited to the current employee's own records.
                if (docId == null)
                {
                    // ValidateAuthority is given a null message here. If CurrentEmployee is null,
                    // docId stays null and is still sent as DoctorId.
                    if (!AuthorityHelper.ValidateAuthority("查看所有就诊登记信息", null) && EmployeeHelper.CurrentEmployee != null)
                    {
                        docId = EmployeeHelper.CurrentEmployee.ID.ToString();
                    }
                }
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("DoctorId", docId);
                if (startTime != null)
                {
                    RequestHelper.AddParamToList("StartDate", startTime.Value.ToString("yyyy-MM-dd"));
                }
                if (endTime != null)
                {
                    // endTime is sent as chosen, without the one-day shift used by the statistics
                    // helpers.
                    RequestHelper.AddParamToList("EndDate", endTime.Value.ToString("yyyy-MM-dd"));
                }

                string requestStr = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Patient/GetTreatmentInfo");
                Hashtable res = RequestHelper.StringToHashtable(requestStr);
                if (res["a"].ToString() == "1")     //如果成功获取到
                {
                    DataTable dt = RequestHelper.StringToDataTable(res["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        TreatmentInfoModel treatInfo = new TreatmentInfoModel();
                        int? patientAge = null;
                        // Columns that may be DBNull are checked before parsing; doctor number
                        // and costs default to 0, a missing age or birth date stays blank.
                        if (!(dt.Rows[i]["年龄"] is DBNull))
                        {
                            // int.Parse needs whole-number text. Any other text throws, which ends
                            // the loop through the catch.
                            patientAge = int.Parse(dt.Rows[i]["年龄"].ToString());
                        }
                        double docId1 = 0;
                        if (!(dt.Rows[i]["主治医生编号"] is DBNull))
                        {
                            docId1 = Convert.ToDouble(dt.Rows[i]["主治医生编号"].ToString());
                        }

                        double prescriptionCost = 0;
                        if (!(dt.Rows[i]["PrescriptionCost"] is DBNull))
                        {
                            prescriptionCost = Convert.ToDouble(dt.Rows[i]["PrescriptionCost"].ToString());
                        }
                        double disposalCost = 0;
                        if (!(dt.Rows[i]["DisposalCost"] is DBNull))
                        {
                            disposalCost = Convert.ToDouble(dt.Rows[i]["DisposalCost"].ToString());
                        }
                        string bornTime = string.Empty;
                        if (!(dt.Rows[i]["出生年月"] is DBNull))
                        {
                            // A present birth date is reformatted to yyyy-MM-dd. The 登记时间 column
                            // below is parsed without a DBNull check, so an empty value there
                            // throws.
                            bornTime = Convert.ToDateTime(dt.Rows[i]["出生年月"].ToString()).ToString("yyyy-MM-dd");
                        }

                        treatInfo.Patient = new PatientModel()
                        {
                            BaseInfo = new PatientBaseInfoModel()
                            {
                                PatientCode = "ZB" + dt.Rows[i]["PatientID"].ToString(),
                                PatientNum = Convert.ToDouble(dt.Rows[i]["PatientID"]),
                                Name = dt.Rows[i]["患者姓名"].ToString(),
                                NameLogogram = dt.Rows[i]["NameLogogram"].ToString(),
                                MainDoctor = dt.Rows[i]["主治医生"].ToString(),
                                MainDoctorID = docId1,
                                Phone = dt.Rows[i]["手机号码"].ToString(),
                                Age = patientAge,
                                Sex = dt.Rows[i]["性别"].ToString(),
                                Address = dt.Rows[i]["联系地址"].ToString(),
                                VipNumber = dt.Rows[i]["会员卡号"].ToString(),
                                VipLevel = dt.Rows[i]["会员等级"].ToString(),

                                AddTimeStr = Convert.ToDateTime(dt.Rows[i]["登记时间"].ToString()).ToString("yyyy-MM-dd"),
                                AddTime = Convert.ToDateTime(dt.Rows[i]["登记时间"].ToString()),
                                BornTimeStr = bornTime,
                                Source = dt.Rows[i]["患者来源"].ToString(),
                                DisposalType = dt.Rows[i]["患者类型"].ToString(),
                                SocialSecurityNum = dt.Rows[i]["社保号"].ToString(),
                                Work = dt.Rows[i]["职业"].ToString(),
                            },
                            CaseModel = new CaseModel()
                            {
                                CaseNumber = "ZB" + dt.Rows[i]["PatientID"].ToString(),
                                AllergicHistory = dt.Rows[i]["过敏史"].ToString(),
                                TreatHistory = dt.Rows[i]["既往史"].ToString()
                            }
                        };
                        // This is the doctor of this visit, kept separate from the patient's main
                        // doctor read from 主治医生编号.
                        treatInfo.Doctor = new EmployeeModel()
                        {
                            ID = Convert.ToDouble(dt.Rows[i]["DoctorID"].ToString()),
                            Name = dt.Rows[i]["本次就诊医生"].ToString()
                        };
                        // TreatDate and TreatDateTime are kept as the server's text, without
                        // normalizing.
                        treatInfo.TreatDate = dt.Rows[i]["TreatDate"].ToString();
                        treatInfo.TreatDateTime = dt.Rows[i]["TreatDateTime"].ToString();

                        // TreatNumber is parsed from text, while ID below is converted from the
                        // cell object directly. Either conversion throws on a DBNull cell, which
                        // ends the loop through the catch.
                        treatInfo.TreatNumber = Convert.ToInt32(dt.Rows[i]["TreatNumber"].ToString());
                        treatInfo.PrescriptionCost = prescriptionCost;
                        treatInfo.DisposalCost = disposalCost;
                        treatInfo.ID = Convert.ToInt32(dt.Rows[i]["ID"]);

                        resList.Add(treatInfo);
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
