/*
 * Wraps the server calls for prescriptions: the prescription record with its charge state, total,
 * remark and doctor, and the detail lines that tie a medicine, a count and an amount to a
 * prescription ID. Each call builds its parameters with RequestHelper in the order InitParamList,
 * token, fields. It then sends them with so.ReqAndResHelper.Request and reads the reply Hashtable,
 * where an "a" of "1" means success and "b" carries a table, a number or a message. The two list
 * methods map table columns to model properties through small name tables and ReflectHelper;
 * InsertOrUpdata_Info uses the same kind of table in reverse to turn a model into request
 * parameters. Both lists are scoped to PatientHelper's current patient ID, and exceptions are
 * logged and turn into false, 0 or a possibly partial list.
 */
using Newtonsoft.Json.Linq;
using OralSystem.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;

namespace OralSystem.Helpers
{
    /// <summary>
    /// Holds no state of its own; the current patient is read from PatientHelper at each call.
    /// </summary>
    class PrescriptionHelper
    {
        #region InsertDataToDB_Detail
        /// <summary>
        /// Sends one detail line to PrescriptionDetail/InsertPrescriptionDetail, with 药品ID taken
        /// from the medicine's MedicineEncode. A null Medicine throws before the request, so the
        /// method logs and returns false.
        /// </summary>
        public static bool InsertDataToDB_Detail(PrescriptionDetailModel data)
        {

            try
            {
                #region 向数据库插入并获得返回值
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("处方ID", data.PrescriptionID.ToString());
                RequestHelper.AddParamToList("药品ID", data.Medicine.MedicineEncode.ToString());
                RequestHelper.AddParamToList("数量", data.MedicineCount.ToString());
                RequestHelper.AddParamToList("金额", data.TotalPrice.ToString());
                RequestHelper.AddParamToList("备注", data.Remark.ToString());
                string result = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "PrescriptionDetail/InsertPrescriptionDetail");
                Hashtable resultHt = JsonHelper.StringToHashtable(result);
                // Unlike the two update methods, a failed reply here is shown to the user before
                // false is returned.
                if (resultHt["a"].ToString() == "1")
                {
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
                LogHelper.CreateLog("向数据库插入处置记录失败", ex);
            }

            return false;
        }
        #endregion

        #region UpdateDataToDB_Detail
        /// <summary>
        /// Sends the same fields as the insert plus 收费状态 to PrescriptionDetail/Update. A failed
        /// reply returns false without any prompt.
        /// </summary>
        public static bool UpdateDataToDB_Detail(PrescriptionDetailModel data)
        {

            try
            {
                #region 向数据库插入并获得返回值
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("处方ID", data.PrescriptionID.ToString());
                RequestHelper.AddParamToList("药品ID", data.Medicine.MedicineEncode.ToString());
                RequestHelper.AddParamToList("数量", data.MedicineCount.ToString());
                RequestHelper.AddParamToList("金额", data.TotalPrice.ToString());
                RequestHelper.AddParamToList("备注", data.Remark.ToString());
                RequestHelper.AddParamToList("收费状态", data.PrescriptionState.ToString());
                string result = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "PrescriptionDetail/Update");
                Hashtable resultHt = JsonHelper.StringToHashtable(result);
                if (resultHt["a"].ToString() == "1")
                {
                    return true;
                }
                else
                {
                    return false;
                }
                #endregion

            }

            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库插入处置记录失败", ex);
            }

            return false;
        }
        #endregion

        #region UpdateOnly
        /// <summary>
        /// Identical request to UpdateDataToDB_Detail except for the endpoint,
        /// PrescriptionDetail/UpdateOnly, so any difference in effect lies in the server.
        /// </summary>
        public static bool UpdateOnly(PrescriptionDetailModel data)
        {

            try
            {
                #region 向数据库插入并获得返回值
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("处方ID", data.PrescriptionID.ToString());
                RequestHelper.AddParamToList("药品ID", data.Medicine.MedicineEncode.ToString());
                RequestHelper.AddParamToList("数量", data.MedicineCount.ToString());
                RequestHelper.AddParamToList("金额", data.TotalPrice.ToString());
                RequestHelper.AddParamToList("备注", data.Remark.ToString());
                RequestHelper.AddParamToList("收费状态", data.PrescriptionState.ToString());
                string result = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "PrescriptionDetail/UpdateOnly");
                Hashtable resultHt = JsonHelper.StringToHashtable(result);
                if (resultHt["a"].ToString() == "1")
                {
                    return true;
                }
                else
                {
                    return false;
                }
                #endregion

            }

            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库插入处置记录失败", ex);
            }

            return false;
        }
        #endregion



        #region DeleteDataFromDB_detail
        /// <summary>
        /// Takes the prescription record rather than a detail line and sends only its 处方ID to
        /// PrescriptionDetail/Delete, so no medicine ID is given to pick out a single line.
        /// </summary>
        public static bool DeleteDataFromDB_detail(PrescriptionInfoModel data)
        {
            bool flag = false;
            try
            {
                string result = "";

                #region 向数据库插入并获得返回值
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("处方ID", data.PrescriptionID.ToString());
                result = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "PrescriptionDetail/Delete");
                Hashtable resultHt = JsonHelper.StringToHashtable(result);
                if (resultHt["a"].ToString() == "1")
                {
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
                LogHelper.CreateLog("向数据库保存处置记录失败", ex);
            }

            return flag;
        }
        #endregion

        #region GetDataListFromDB_Detail
        /// <summary>
        /// Returns the detail lines of the current patient, optionally narrowed to one
        /// prescription, each with a MedicineModel filled from the same row.
        /// </summary>
        public static ObservableCollection<PrescriptionDetailModel> GetDataListFromDB_Detail(string PrescriptionID = null)
        {
            //定义要返回的列表数据
            ObservableCollection<PrescriptionDetailModel> lst = new ObservableCollection<PrescriptionDetailModel>();

            try
            {
                #region 判断权限
                // When ValidateQuery answers "false", the empty list comes back without any
                // request; any other answer is sent unchanged as 医师ID.
                string authority = AuthorityHelper.ValidateQuery("查看所有的处方信息", "查看指定医生的处方信息");
                string doctorId = null;
                if (authority == "false")
                {
                    return lst;
                }
                else
                {
                    doctorId = authority;
                }
                #endregion

                #region 从数据库读取并设置值
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // 患者ID is PatientHelper's current patient as text, which is "0" when none is set.
                RequestHelper.AddParamToList("患者ID", PatientHelper.GetCurrentPatientID_string());
                RequestHelper.AddParamToList("医师ID", doctorId);
                // With the default null or an empty PrescriptionID, 处方ID is left out of the
                // request.
                if (!String.IsNullOrEmpty(PrescriptionID))
                {
                    RequestHelper.AddParamToList("处方ID", PrescriptionID);
                }
                string resultJsonStr = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "PrescriptionDetail/GetPrescriptionDetailDT");
                Hashtable resultHt = RequestHelper.StringToHashtable(resultJsonStr);
                if (resultHt["a"].ToString() == "1")
                {
                    DataTable dataTable = RequestHelper.StringToDataTable(resultHt["b"].ToString());
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        PrescriptionDetailModel model = new PrescriptionDetailModel();
                        // Maps column names to PrescriptionDetailModel property names.
                        // SetModelValue gets each cell as a string, so a null cell arrives as an
                        // empty string. A column missing from the table throws, ending the list
                        // with the rows built so far.
                        Hashtable dataTableColumnModel = new Hashtable()
                        {
                            { "处方ID", "PrescriptionID"},
                            { "数量", "MedicineCount"},
                            { "金额", "TotalPrice"},
                            { "收费状态", "PrescriptionState" },
                            { "备注", "Remark" }
                        };
                        foreach (DictionaryEntry ht in dataTableColumnModel)
                        {
                            string value1 = dataTable.Rows[i][ht.Key.ToString()].ToString();

                            ReflectHelper.SetModelValue(ht.Value.ToString(), value1, model);
                        }
                        MedicineModel medicineModel = new MedicineModel();

                        // The same row also holds the medicine's columns; they fill a separate
                        // MedicineModel that is attached as model.Medicine.
                        Hashtable dataTableColumnModel_info = new Hashtable()
                        {
                            { "名称", "MedicineName"},
                            { "价格", "DefaultSalePrice"},
                            { "药品ID", "MedicineEncode"},
                            { "单位", "Unit"},
                            { "规格", "Specifications" },
                            { "使用方法", "DirectionForUse" }

                        };
                        foreach (DictionaryEntry ht in dataTableColumnModel_info)
                        {
                            string value1 = dataTable.Rows[i][ht.Key.ToString()].ToString();

                            ReflectHelper.SetModelValue(ht.Value.ToString(), value1, medicineModel);
                        }

                        model.Medicine = medicineModel;
                        lst.Add(model);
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

            return lst;
        }
        #endregion


        #region DeleteDataFromDB_Info
        /// <summary>
        /// Deletes the prescription record through PrescriptionInfo/DeletePrescriptionInfo. Its
        /// detail lines go through DeleteDataFromDB_detail, which sends the same 处方ID.
        /// </summary>
        public static bool DeleteDataFromDB_Info(PrescriptionInfoModel currentPrescriptionInfoModel)
        {
            bool flag = false;
            try
            {
                string result = "";

                #region 向数据库插入并获得返回值
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("处方ID", currentPrescriptionInfoModel.PrescriptionID.ToString());
                result = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "PrescriptionInfo/DeletePrescriptionInfo");
                Hashtable resultHt = JsonHelper.StringToHashtable(result);
                if (resultHt["a"].ToString() == "1")
                {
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
                LogHelper.CreateLog("向数据库保存处置记录失败", ex);
            }

            return flag;
        }
        #endregion

        #region ChangeChargeState_Info
        /// <summary>
        /// Changes only the charge state: just 处方ID and 收费状态, both as the caller's strings, go to
        /// PrescriptionInfo/UpdatePrescriptionInfo.
        /// </summary>
        public static bool ChangeChargeState_Info(string prescriptionID, string chargeState)
        {

            bool flag = false;

            try
            {

                #region 向数据库插入并获得返回值
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("处方ID", prescriptionID);
                RequestHelper.AddParamToList("收费状态", chargeState);
                string result = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "PrescriptionInfo/UpdatePrescriptionInfo");
                Hashtable resultHt = JsonHelper.StringToHashtable(result);
                if (resultHt["a"].ToString() == "1")
                {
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
                LogHelper.CreateLog("向数据库保存处置记录失败", ex);
            }

            return flag;
        }
        #endregion

        #region GetDataListFromDB
        /// <summary>
        /// Lists the prescription records of the current patient; 患者ID is the only filter sent.
        /// </summary>
        public static List<PrescriptionInfoModel> GetDataListFromDB()
        {
            //定义要返回的列表数据
            List<PrescriptionInfoModel> lst = new List<PrescriptionInfoModel>();

            try
            {
                #region 从数据库读取并设置值
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("患者ID", PatientHelper.GetCurrentPatientID_string());
                string resultJsonStr = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "PrescriptionInfo/GetPrescriptionInfosDT");
                Hashtable resultHt = RequestHelper.StringToHashtable(resultJsonStr);
                if (resultHt["a"].ToString() == "1")
                {
                    DataTable dataTable = RequestHelper.StringToDataTable(resultHt["b"].ToString());
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        PrescriptionInfoModel model = new PrescriptionInfoModel();

                        // The column-to-property table for the record. 登记时间 goes into
                        // PrescriptionDatetimeStr as text.
                        Hashtable dataTableColumnModel = new Hashtable()
                        {
                            { "处方ID", "PrescriptionID"},
                            { "收费状态", "PrescriptionState"},
                            { "合计金额", "TotalPrice"},
                            { "备注", "Remark" },
                            { "登记时间", "PrescriptionDatetimeStr" }
                        };
                        foreach (DictionaryEntry ht in dataTableColumnModel)
                        {
                            string value1 = dataTable.Rows[i][ht.Key.ToString()].ToString();

                            ReflectHelper.SetModelValue(ht.Value.ToString(), value1, model);
                        }
                        // The doctor is set outside the table because it needs a nested
                        // EmployeeModel. Its 医师ID goes through DoubleHelper.ChangeObjToDouble
                        // rather than the string path.
                        model.Doctor = new EmployeeModel { Name = dataTable.Rows[i]["医师"].ToString(), ID = DoubleHelper.ChangeObjToDouble(dataTable.Rows[i]["医师ID"]) };
                        lst.Add(model);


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

            return lst;
        }
        #endregion

        #region InsertData_Info
        /// <summary>
        /// Sends a prescription record to PrescriptionInfo/InsertOrUpdata and returns the reply's
        /// "b" as a number, or 0 after any exception.
        /// </summary>
        public static double InsertOrUpdata_Info(PrescriptionInfoModel currentPrescriptionInfoModel)
        {

            try
            {

                #region 向数据库插入并获得返回值

                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                // The reverse of the read table: GetModelValue reads each named property as a
                // string and adds it under its column name, with 患者ID taken from PatientEncode. A
                // Hashtable has no fixed order, so these parameters may be added in any order.
                Hashtable dataTableColumnModel = new Hashtable()
                        {
                            { "处方ID", "PrescriptionID"},
                            { "患者ID", "PatientEncode"},
                            { "收费状态", "PrescriptionState"},
                            { "合计金额", "TotalPrice"},
                            { "备注", "Remark" },
                            { "登记时间", "PrescriptionDatetimeStr" }
                        };
                foreach (DictionaryEntry ht in dataTableColumnModel)
                {
                    string value1 = ReflectHelper.GetModelValue(ht.Value.ToString(), currentPrescriptionInfoModel);

                    RequestHelper.AddParamToList(ht.Key.ToString(), value1);
                }
                // Doctor is read directly, so a null Doctor throws, is logged, and the method
                // returns 0.
                RequestHelper.AddParamToList("医师", currentPrescriptionInfoModel.Doctor.Name);
                RequestHelper.AddParamToList("医师ID", currentPrescriptionInfoModel.Doctor.ID.ToString());
                string result = so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "PrescriptionInfo/InsertOrUpdata");
                Hashtable resultHt = JsonHelper.StringToHashtable(result);
                // The result is "b" read as a double whatever "a" says. Text that is not a number
                // throws, gets logged, and 0 is returned.
                return Convert.ToDouble(resultHt["b"].ToString());
                #endregion

            }

            catch (Exception ex)
            {
                LogHelper.CreateLog("向数据库插入处置记录失败", ex);
            }

            return 0;
        }
        #endregion
    }
}
