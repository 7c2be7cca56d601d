/*
 * Keeps the patient and treatment record that the screens share in two static properties, and
 * wraps the server calls that read one patient, list patients, save a patient and delete one. Each
 * request here follows the same order: InitParamList, AddParamToList for the token and the fields,
 * ChangeParamListToHashtable, then so.ReqAndResHelper.Request with an endpoint path such as
 * Patient/GetCurrentPatient. The reply becomes a Hashtable. An "a" of "1" means success, and "b"
 * then holds a serialized table; on failure "b" holds a message that AppPromptHelper.Prompt shows.
 * Exceptions are logged with LogHelper and turned into a null, empty or false result rather than
 * rethrown. The null checks and ID getters read the static properties, so CurrentPatient or
 * CurrentTreatInfo must be set before the current patient ID means anything.
 */
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json.Linq;
using OralSystem.Models;
using OralSystem.ViewModels;
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows;

namespace OralSystem.Helpers
{
    /// <summary>
    /// All members are static, so CurrentTreatInfo and CurrentPatient form one shared state for the
    /// whole process. GetTreatDateAndNowTime, the Is...Null checks and the GetCurrentPatientID
    /// methods all read it.
    /// </summary>
    public class PatientHelper
    {
        #region 属性
        #region CurrentBillReg
        /// <summary>
        /// 开单登记的当前病人
        /// </summary>
        public static TreatmentInfoModel CurrentTreatInfo { get; set; }


        #endregion


        #region CurrentPatient
        /// <summary>
        /// 患者登记的当前患者信息
        /// </summary>
        public static PatientModel CurrentPatient { get; set; }

        #endregion

        #endregion

        #region 方法

        #region GetCurrentPatientFromDB
        /// <summary>
        /// 从数据库获得当前就诊患者
        /// </summary>
        /// <returns></returns>
        public static TreatmentInfoModel GetCurrentPatientFromDB(string patientID)
        {
            //定义要返回的列表数据
            TreatmentInfoModel currentPatientModel = null;

            try
            {

                #region 从数据库读取并设置值
                // InitParamList has to come before the AddParamToList calls; only the parameters
                // added after it are what ChangeParamListToHashtable hands to the request.
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("PatientID", patientID);
                string resultJsonStr = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Patient/GetCurrentPatient");
                Hashtable resultHt = RequestHelper.StringToHashtable(resultJsonStr);
                // The reply's "a" is "1" only on success, and then "b" holds the table text;
                // otherwise "b" is the message shown below. A reply with no "a" key makes the
                // Hashtable indexer return null, ToString then throws, and control lands in the
                // catch.
                if (resultHt["a"].ToString() == "1")
                {
                    DataTable dataTable = RequestHelper.StringToDataTable(resultHt["b"].ToString());
                    // Each row overwrites currentPatientModel, so with several rows the last one
                    // is returned, and with no rows the result stays null.
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        TreatmentInfoModel treatmentInfoModel = new TreatmentInfoModel();

                        // Here a null age falls back to 0, while GetPatientListFromDB keeps it
                        // null.
                        int age = 0;
                        if (!(dataTable.Rows[i]["年龄"] is DBNull))
                        {
                            age = int.Parse(dataTable.Rows[i]["年龄"].ToString());
                        }

                        double mainDoctorId = 0;
                        if (!(dataTable.Rows[i]["主治医生编号"] is DBNull))
                        {
                            mainDoctorId = Convert.ToDouble(dataTable.Rows[i]["主治医生编号"].ToString());
                        }

                        double prescriptionCost = 0;
                        if (!(dataTable.Rows[i]["PrescriptionCost"] is DBNull))
                        {
                            prescriptionCost = Convert.ToDouble(dataTable.Rows[i]["PrescriptionCost"].ToString());
                        }
                        double disposalCost = 0;
                        if (!(dataTable.Rows[i]["DisposalCost"] is DBNull))
                        {
                            disposalCost = Convert.ToDouble(dataTable.Rows[i]["DisposalCost"].ToString());
                        }
                        // A missing birth date stays blank, so an edit does not save today.
                        string bornDate = string.Empty;
                        if (!(dataTable.Rows[i]["出生年月"] is DBNull))
                        {
                            bornDate = Convert.ToDateTime(dataTable.Rows[i]["出生年月"].ToString()).ToString("yyyy-MM-dd");
                        }
                        // Builds the whole model from the row. The patient code and the case
                        // number are both "ZB" plus 患者编号, so 1023 gives "ZB1023". PatientNum comes
                        // from the PatientID column, and the doctor of this visit (DoctorID,
                        // 本次就诊医生) is kept apart from the main doctor.
                        treatmentInfoModel = new TreatmentInfoModel
                        {
                            Patient = new PatientModel
                            {
                                BaseInfo = new PatientBaseInfoModel
                                {
                                    PatientCode = "ZB" + dataTable.Rows[i]["患者编号"].ToString(),
                                    PatientNum = Convert.ToDouble(dataTable.Rows[i]["PatientID"].ToString()),
                                    Name = dataTable.Rows[i]["患者姓名"].ToString(),
                                    NameLogogram = dataTable.Rows[i]["NameLogogram"].ToString(),
                                    MainDoctor = dataTable.Rows[i]["主治医生"].ToString(),
                                    MainDoctorID = mainDoctorId,
                                    Phone = dataTable.Rows[i]["手机号码"].ToString(),
                                    Age = age,
                                    Sex = dataTable.Rows[i]["性别"].ToString(),
                                    Address = dataTable.Rows[i]["联系地址"].ToString(),
                                    VipNumber = dataTable.Rows[i]["会员卡号"].ToString(),
                                    VipLevel = dataTable.Rows[i]["会员等级"].ToString(),
                                    AddTimeStr = Convert.ToDateTime(dataTable.Rows[i]["登记时间"].ToString()).ToString("yyyy-MM-dd"),
                                    AddTime = Convert.ToDateTime(dataTable.Rows[i]["登记时间"].ToString()),
                                    BornTimeStr = bornDate,
                                    Source = dataTable.Rows[i]["患者来源"].ToString(),
                                    DisposalType = dataTable.Rows[i]["患者类型"].ToString(),
                                    SocialSecurityNum = dataTable.Rows[i]["社保号"].ToString(),
                                    Work = dataTable.Rows[i]["职业"].ToString()
                                },
                                CaseModel = new CaseModel
                                {
                                    CaseNumber = "ZB" + dataTable.Rows[i]["患者编号"].ToString(),
                                    AllergicHistory = dataTable.Rows[i]["过敏史"].ToString(),
                                    TreatHistory = dataTable.Rows[i]["既往史"].ToString(),
                                },
                            },
                            Doctor = new EmployeeModel
                            {
                                ID = Convert.ToDouble(dataTable.Rows[i]["DoctorID"].ToString()),
                                Name = dataTable.Rows[i]["本次就诊医生"].ToString()
                            },
                            TreatDate = dataTable.Rows[i]["TreatDate"].ToString(),
                            TreatNumber = Convert.ToInt32(dataTable.Rows[i]["TreatNumber"].ToString()),
                            PrescriptionCost = prescriptionCost,
                            DisposalCost = disposalCost,
                            ID = Convert.ToInt32(dataTable.Rows[i]["ID"])
                        };

                        currentPatientModel = treatmentInfoModel;
                    }
                }
                else
                {
                    // On failure the server's "b" text is shown to the user and null is returned.
                    AppPromptHelper.Prompt(resultHt["b"].ToString());
                }

                #endregion
                }

            catch (Exception ex)
            {
                // If a later row fails to convert, the exception ends the loop. The last row fully
                // built before it is returned, or null if there was none.
                LogHelper.CreateLog("从数据库获取患者信息失败", ex);
            }

            return currentPatientModel;
        }

        #endregion


        #region GetPatientListFromDB
        /// <summary>
        /// Lists patients with no date range, the same as passing null for both dates.
        /// </summary>
        public static System.Collections.Generic.List<PatientModel> GetPatientListFromDB()
        {

            return GetPatientListFromDB(null, null);
        }

        /// <summary>
        /// Returns patients of the current hospital (RequestHelper.HospitalNum), limited to one
        /// main doctor unless the user holds the right to see all patients, and optionally to a
        /// date range. The list is never null: a failed reply gives it empty, and an exception
        /// keeps the rows converted before it.
        /// </summary>
        public static System.Collections.Generic.List<PatientModel> GetPatientListFromDB(DateTime? startTime, DateTime? endTime)
        {
            string doctorId = null;

            System.Collections.Generic.List<PatientModel> lst = new System.Collections.Generic.List<PatientModel>();

            try
            {

                #region 判断权限
                // With the 查看所有患者信息 right no doctor filter is sent; otherwise the current
                // employee's ID goes out as text, so ID 12 becomes "12". With no current employee,
                // doctorId stays null as well.
                if (AuthorityHelper.ValidateAuthorityNoPrompt("查看所有患者信息") == true)
                {
                    doctorId = null;
                }
                else
                {
                    if (EmployeeHelper.CurrentEmployee != null)
                    {
                        doctorId = EmployeeHelper.CurrentEmployee.ID.ToString();
                    }
                }
                #endregion

                #region 从数据库读取并设置值
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("门诊编号", RequestHelper.HospitalNum);
                RequestHelper.AddParamToList("主治医生编号", doctorId);
                // Each date bound is added only when it has a value, formatted yyyy-MM-dd, so any
                // time of day is dropped.
                if (startTime.HasValue)
                {
                    RequestHelper.AddParamToList("起始日期", startTime.Value.ToString("yyyy-MM-dd"));
                }
                if (endTime.HasValue)
                {
                    RequestHelper.AddParamToList("终止日期", endTime.Value.ToString("yyyy-MM-dd"));
                }
                string resultJsonStr = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Patient/GetInfosDT");
                Hashtable resultHt = RequestHelper.StringToHashtable(resultJsonStr);
                if (resultHt["a"].ToString() == "1")
                {
                    DataTable dataTable = RequestHelper.StringToDataTable(resultHt["b"].ToString());
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        // A missing age or birth date stays blank, so an edit does not save 0 or today.
                        int? age = null;
                        if (!(dataTable.Rows[i]["年龄"] is DBNull))
                        {
                            age = int.Parse(dataTable.Rows[i]["年龄"].ToString());
                        }

                        double mainDoctorId = 0;
                        if (!(dataTable.Rows[i]["主治医生编号"] is DBNull))
                        {
                            mainDoctorId = Convert.ToDouble(dataTable.Rows[i]["主治医生编号"].ToString());
                        }
                        string bornDate = string.Empty;
                        if (!(dataTable.Rows[i]["出生年月"] is DBNull))
                        {
                            bornDate = Convert.ToDateTime(dataTable.Rows[i]["出生年月"].ToString()).ToString("yyyy-MM-dd");
                        }
                        // A null 登记时间 falls back to DateTime.Now, so AddTime and AddTimeStr are
                        // always filled.
                        DateTime addTime = DateTime.Now;
                        if (!(dataTable.Rows[i]["登记时间"] is DBNull))
                        {
                            addTime = Convert.ToDateTime(dataTable.Rows[i]["登记时间"].ToString());
                        }

                        // Each row becomes one PatientModel. PatientCode and CaseNumber are "ZB"
                        // plus 患者编号, and PatientNum is that same column read as a number, whereas
                        // GetCurrentPatientFromDB reads PatientNum from PatientID.
                        lst.Add(new PatientModel
                        {
                            BaseInfo = new PatientBaseInfoModel
                            {
                                PatientCode = "ZB" + dataTable.Rows[i]["患者编号"].ToString(),
                                PatientNum = Convert.ToDouble(dataTable.Rows[i]["患者编号"]),
                                Name = dataTable.Rows[i]["患者姓名"].ToString(),
                                NameLogogram = dataTable.Rows[i]["NameLogogram"].ToString(),
                                MainDoctor = dataTable.Rows[i]["主治医生"].ToString(),
                                MainDoctorID = mainDoctorId,
                                Phone = dataTable.Rows[i]["手机号码"].ToString(),
                                Age = age,
                                Sex = dataTable.Rows[i]["性别"].ToString(),
                                Address = dataTable.Rows[i]["联系地址"].ToString(),
                                VipNumber = dataTable.Rows[i]["会员卡号"].ToString(),
                                VipLevel = dataTable.Rows[i]["会员等级"].ToString(),
                                AddTimeStr = addTime.ToString("yyyy-MM-dd"),
                                AddTime = addTime,
                                BornTimeStr = bornDate,
                                Source = dataTable.Rows[i]["患者来源"].ToString(),
                                DisposalType = dataTable.Rows[i]["患者类型"].ToString(),
                                SocialSecurityNum = dataTable.Rows[i]["社保号"].ToString(),
                                Work = dataTable.Rows[i]["职业"].ToString()
                            },
                            CaseModel = new CaseModel
                            {
                                CaseNumber = "ZB" + dataTable.Rows[i]["患者编号"].ToString(),
                                AllergicHistory = dataTable.Rows[i]["过敏史"].ToString(),
                                TreatHistory = dataTable.Rows[i]["既往史"].ToString()
                            }
                        }
                        );
                    }
                }
                else
                {
                    AppPromptHelper.Prompt(resultHt["b"].ToString());
                }
                #endregion
            }

            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", ex);
            }

            // After an exception, the rows added before it stay in the returned list.
            return lst;
        }
        #endregion

        #region GetTreatDateAndNowTime
        //获取就诊“日期 时间”字符串
        public static string GetTreatDateAndNowTime()
        {
            string strToday = String.Empty;

            // Joins the date part of the current treatment's TreatDateTime with the clock time at
            // the moment of the call, so an earlier registration still gets the present time of
            // day. With no CurrentTreatInfo the result is an empty string.
            if (PatientHelper.CurrentTreatInfo != null)
            {
                strToday = DateTimeHelper.ChangeDTStrToDateStr(PatientHelper.CurrentTreatInfo.TreatDateTime) + " " + DateTimeHelper.ChangeDTStrToTimeStr(DateTime.Now.ToString());

            }
            return strToday;

        }
        #endregion

        #region InsertPatientToDB
        /// <summary>
        /// 向数据库插入患者信息
        /// </summary>
        /// <param name="Patient"></param>
        /// <returns></returns>
        public static bool InsertPatientToDB(PatientModel Patient)
        {
            // flag is never set, so every path except a server "a" of "1" ends in false.
            bool flag = false;

            try
            {

                string result = "";

                #region 向数据库插入并获得返回值
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // 患者编号 carries PatientNum as text. SavePatientToDB sends the same fields to the
                // same Patient/InsertOrUpdate2 endpoint.
                RequestHelper.AddParamToList("患者编号", Patient.BaseInfo.PatientNum.ToString());
                RequestHelper.AddParamToList("门诊编号", RequestHelper.HospitalNum);
                RequestHelper.AddParamToList("主治医生", Patient.BaseInfo.MainDoctor);
                RequestHelper.AddParamToList("主治医生编号", Patient.BaseInfo.MainDoctorID.ToString());
                RequestHelper.AddParamToList("患者姓名", Patient.BaseInfo.Name);
                RequestHelper.AddParamToList("NameLogogram", Patient.BaseInfo.NameLogogram);
                RequestHelper.AddParamToList("年龄", Patient.BaseInfo.Age.ToString());
                RequestHelper.AddParamToList("联系地址", Patient.BaseInfo.Address);
                RequestHelper.AddParamToList("性别", Patient.BaseInfo.Sex);
                RequestHelper.AddParamToList("手机号码", Patient.BaseInfo.Phone);
                RequestHelper.AddParamToList("会员等级", Patient.BaseInfo.VipLevel);
                RequestHelper.AddParamToList("会员卡号", Patient.BaseInfo.VipNumber);
                RequestHelper.AddParamToList("登记时间", Patient.BaseInfo.AddTimeStr);
                // 出生年月 is left out when BornTimeStr is blank, which matches the read side leaving
                // it empty for a missing birth date. A null BornTimeStr throws on Trim, so the
                // method logs and returns false.
                if (Patient.BaseInfo.BornTimeStr.Trim() != "")
                {
                    RequestHelper.AddParamToList("出生年月", Patient.BaseInfo.BornTimeStr);
                }
                RequestHelper.AddParamToList("患者来源", Patient.BaseInfo.Source);
                RequestHelper.AddParamToList("患者类型", Patient.BaseInfo.DisposalType);
                RequestHelper.AddParamToList("职业", Patient.BaseInfo.Work);
                RequestHelper.AddParamToList("过敏史", Patient.CaseModel.AllergicHistory);
                RequestHelper.AddParamToList("既往史", Patient.CaseModel.TreatHistory);
                RequestHelper.AddParamToList("社保号", Patient.BaseInfo.SocialSecurityNum);
                result = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Patient/InsertOrUpdate2");
                Hashtable resultHt = JsonHelper.StringToHashtable(result);
                if (resultHt["a"].ToString() == "1")
                {
                    // A success shows a message box, then notifies listeners through the MVVM
                    // Light Messenger with a null payload under the AddPatientCompleted token.
                    MessageBox.Show("新增患者成功！");

                    Messenger.Default.Send<string>(null, AppMessageHelper.PatientMessageTypes.AddPatientCompleted);

                    return true;
                }
                else
                {
                    AppPromptHelper.Prompt(resultHt["b"].ToString());
                }
                #endregion

            }

            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库插入患者信息失败", ex);
            }

            return flag;
        }
        #endregion


        #region SavePatientToDB
        /// <summary>
        /// 向数据库插入患者信息
        /// </summary>
        /// <param name="Patient"></param>
        /// <returns></returns>
        public static bool SavePatientToDB(PatientModel Patient)
        {
            // Builds exactly the same request as InsertPatientToDB, endpoint included; only the
            // success text and the Messenger payload differ.
            bool flag = false;

            try
            {

                string result = "";

                #region 向数据库插入并获得返回值
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("患者编号", Patient.BaseInfo.PatientNum.ToString());
                RequestHelper.AddParamToList("门诊编号", RequestHelper.HospitalNum);
                RequestHelper.AddParamToList("主治医生", Patient.BaseInfo.MainDoctor);
                RequestHelper.AddParamToList("主治医生编号", Patient.BaseInfo.MainDoctorID.ToString());
                RequestHelper.AddParamToList("患者姓名", Patient.BaseInfo.Name);
                RequestHelper.AddParamToList("NameLogogram", Patient.BaseInfo.NameLogogram);
                RequestHelper.AddParamToList("年龄", Patient.BaseInfo.Age.ToString());
                RequestHelper.AddParamToList("联系地址", Patient.BaseInfo.Address);
                RequestHelper.AddParamToList("性别", Patient.BaseInfo.Sex);
                RequestHelper.AddParamToList("手机号码", Patient.BaseInfo.Phone);
                RequestHelper.AddParamToList("会员等级", Patient.BaseInfo.VipLevel);
                RequestHelper.AddParamToList("会员卡号", Patient.BaseInfo.VipNumber);
                RequestHelper.AddParamToList("登记时间", Patient.BaseInfo.AddTimeStr);
                // The same blank-birth-date rule as in the insert applies here.
                if (Patient.BaseInfo.BornTimeStr.Trim() != "")
                {
                    RequestHelper.AddParamToList("出生年月", Patient.BaseInfo.BornTimeStr);
                }
                RequestHelper.AddParamToList("患者来源", Patient.BaseInfo.Source);
                RequestHelper.AddParamToList("患者类型", Patient.BaseInfo.DisposalType);
                RequestHelper.AddParamToList("职业", Patient.BaseInfo.Work);
                RequestHelper.AddParamToList("过敏史", Patient.CaseModel.AllergicHistory);
                RequestHelper.AddParamToList("既往史", Patient.CaseModel.TreatHistory);
                RequestHelper.AddParamToList("社保号", Patient.BaseInfo.SocialSecurityNum);
                result = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Patient/InsertOrUpdate2");
                Hashtable resultHt = JsonHelper.StringToHashtable(result);
                if (resultHt["a"].ToString() == "1")
                {
                    MessageBox.Show("保存患者成功！");

                    // Saving raises the same AddPatientCompleted message as inserting, with the
                    // saved patient's number (an insert sends null).
                    Messenger.Default.Send<string>(Patient.BaseInfo.PatientNum.ToString(), AppMessageHelper.PatientMessageTypes.AddPatientCompleted);

                    return true;
                }
                else
                {
                    AppPromptHelper.Prompt(resultHt["b"].ToString());
                }
                #endregion

            }

            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库保存患者信息失败", ex);
            }

            return flag;
        }
        #endregion



        #region Difference
        #region GetImagePath
        /// <summary>
        /// Returns the image path of the avatar chosen from ScreenageHelper's 头像 entries, or the
        /// default menu image.
        /// </summary>
        public static string GetImagePath()
        {
            string path = String.Empty;
            try
            {
                #region 头像设置
                // The avatar with the highest (numeric) ScreenageEncode is taken. With no entries the
                // default image is used.
                var images = ScreenageHelper.GetDataListFromDB_Detail("头像");
                var newest = images.OrderBy(d => Convert.ToDouble(d.ScreenageEncode)).LastOrDefault();
                if (newest != null)
                {
                    path = newest.ImagePath;
                }

                // An entry whose ImagePath is null or empty also gets the default image.
                if (String.IsNullOrEmpty(path))
                {
                    path = "/Images/Menu/moren.png";
                }
                #endregion
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("生成患者头像出错", ex);
            }
            return path;

        }
        #endregion

        #region Delete
        /// <summary>
        /// Asks the user to confirm first, using the name only in the question. A No answer returns
        /// false before any request. id is sent as 患者编号 to Patient/Delete.
        /// </summary>
        public static bool Delete(string id, string name)
        {
            if (AppPromptHelper.PromptWithReturn(String.Format("您确定要删除患者 {0} 吗?", name)) == false)
            {
                return false;
            }

            bool flag = false;

            try
            {
                #region 从数据库读取并设置值
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("患者编号", id);
                string resultJsonStr = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Patient/Delete");
                Hashtable resultHt = JsonHelper.StringToHashtable(resultJsonStr);
                if (resultHt["a"].ToString() == "1")
                {
                    MessageBox.Show("删除成功！");
                    return true;
                }
                else
                {
                    AppPromptHelper.Prompt(resultHt["b"].ToString());
                }
                #endregion
            }

            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库保存患者信息失败", ex);
            }

            return flag;
        }
        #endregion
        #endregion

        #region IsCurrentPatientNull
        /// <summary>
        /// Treats a PatientNum of 0 or less the same as no patient, so a PatientModel with
        /// PatientNum 0 counts as empty.
        /// </summary>
        public static bool IsCurrentPatientNull()
        {
            if (CurrentPatient != null
                && CurrentPatient.BaseInfo != null
                && CurrentPatient.BaseInfo.PatientNum > 0)
            {
                return false;
            }

            return true;

        }
        #endregion

        #region IsCurrentTreatInfoNull
        /// <summary>
        /// The same test one level deeper, through CurrentTreatInfo.Patient. Each link is checked
        /// for null before the next one is read.
        /// </summary>
        public static bool IsCurrentTreatInfoNull()
        {
            if (CurrentTreatInfo != null
                && CurrentTreatInfo.Patient != null
                && CurrentTreatInfo.Patient.BaseInfo != null
                && CurrentTreatInfo.Patient.BaseInfo.PatientNum > 0)
            {
                return false;
            }

            return true;

        }
        #endregion

        #region IsSelectPatientNull
        public static bool IsSelectPatientNull()
        {
            // Prompts and returns true only when neither the treatment record nor the registered
            // patient holds a patient; if either one does, it returns false without a prompt.
            if (IsCurrentTreatInfoNull() && IsCurrentPatientNull())
            {
                AppPromptHelper.Prompt("无患者就诊登记信息，请登记就诊！");
                return true;
            }
            return false;
        }
        #endregion


        #region GetCurrentPatient

        #region GetCurrentPatientID_double
        public static double GetCurrentPatientID_double()
        {
            // Reads CurrentPatient only, never CurrentTreatInfo, so a patient set only through the
            // treatment record gives 0.
            if (!IsCurrentPatientNull())
            {
                return CurrentPatient.BaseInfo.PatientNum;
            }
            return 0;
        }
        #endregion

        #region GetCurrentPatientID_string

        public static string GetCurrentPatientID_string()
        {
            // A PatientNum of 1023 gives "1023", and no current patient gives "0".
            // PrescriptionHelper sends this string as 患者ID.
            return GetCurrentPatientID_double().ToString();
        }
        #endregion
        #endregion

        #endregion
    }
}
