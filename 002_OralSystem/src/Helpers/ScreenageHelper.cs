/*
 * Uploads patient images to the server, deletes them by path and lists them for the current
 * patient. UploadScreenage builds an Upload.aspx URL whose file name comes from CreateNewFileName
 * and starts an asynchronous WebClient upload. When that upload finishes, success is sent as a
 * null message through the MvvmLight Messenger and failure is shown as a prompt. Delete and
 * GetDataListFromDB_Detail fill the RequestHelper parameter list and use the same "a" = "1" reply
 * check as the other helpers.
 */
using OralSystem.Models;
using so;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using System.Net;
using System.Text;

namespace OralSystem.Helpers
{
    class ScreenageHelper
    {
        private static UploadFileCompletedEventHandler uploadHandler;
        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="uploadFilePath"></param>
        /// <param name="iamgeName"></param>
        /// <param name="imageUse"></param>
        /// <returns></returns>
        public static bool UploadScreenage(string uploadFilePath, string iamgeName, string imageUse)
        {
            try
            {
                // With no current patient nothing is uploaded and false is returned.
                if (!PatientHelper.IsCurrentPatientNull())
                {
                    StringBuilder builder = new StringBuilder();

                    // CreateNewFileName joins the hospital number, the current patient ID and a
                    // yyyyMMddHHmmss timestamp, so two uploads for the same patient in the same
                    // second get the same name. Of the query values, only the two free-text ones
                    // go through Uri.EscapeDataString.
                    builder.Append(ReqAndResHelper.Http + "Upload.aspx?n=" + CreateNewFileName());
                    builder.Append("&&token= " + RequestHelper.Token);
                    builder.Append("&&h=" + RequestHelper.HospitalNum);
                    builder.Append("&&p=" + PatientHelper.GetCurrentPatientID_double());
                    builder.Append("&&imagname=" + Uri.EscapeDataString(iamgeName));
                    builder.Append("&&imageUse=" + Uri.EscapeDataString(imageUse));

                    WebClient client = new WebClient();
                    client.Credentials = CredentialCache.DefaultCredentials;
                    // UploadFileAsync returns before the transfer ends, so the true returned below
                    // only means the upload started. Transfer errors arrive later in the
                    // completion handler, not in this method's result or its catch.
                    client.UploadFileAsync(new Uri(builder.ToString()), uploadFilePath);
                    // The handler is attached after the upload has started; a finished upload
                    // shows a message box on error and has the image lists reload otherwise.
                    client.UploadFileCompleted += (sender, e) =>
                    {
                        if (e.Error != null)
                        {
                            //失败
                            AppPromptHelper.Prompt("图片上传失败，请检查网络！");
                        }
                        else
                        {
                            // The payload is null, and only recipients registered with the
                            // ScreenageMessageTypes.Init token receive it.
                            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<object>(null, AppMessageHelper.ScreenageMessageTypes.Init);
                        }
                    };
                }

                return !PatientHelper.IsCurrentPatientNull();
            }
            catch (Exception ex)
            {
                // Exceptions raised while building the URL or starting the upload land here and
                // give false.
                LogHelper.CreateLog("图片上传出错", ex);
                return false;
            }
        }

        /// <summary>
        /// 创建新的文件名
        /// </summary>
        /// <returns></returns>
        private static string CreateNewFileName()
        {
            //医院编号+病人编号+日期
            return RequestHelper.HospitalNum + PatientHelper.GetCurrentPatientID_double()
                + DateTime.Now.ToString("yyyyMMddHHmmss");
        }
        /// <summary>
        /// 从数据库删除一条信息
        /// </summary>
        /// <param name="imagePath"></param>
        /// <returns></returns>
        public static bool Delete(string imagePath)
        {
            // Deletion is keyed only by image path. A refused reply, an exception or a missing "a"
            // all give false, and on a refused reply nothing is passed to ts.
            bool flag = false;
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("图片路径", imagePath);
                string result = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Screenage/Delete");
                Hashtable table = JsonHelper.StringToHashtable(result);
                if (table["a"].ToString() == "1")
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("删除失败", ex);
            }
            return flag;
        }

        /// <summary>
        /// 图片详情
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<ScreenageModel> GetDataListFromDB_Detail(string imageType = null)
        {
            // The list comes back empty after a refused reply, with no message shown, and partly
            // filled if reading a row throws.
            ObservableCollection<ScreenageModel> list = new ObservableCollection<ScreenageModel>();
            try
            {
                RequestHelper.InitParamList();
                RequestHelper.AddParamToList("Token", RequestHelper.Token);
                RequestHelper.AddParamToList("患者ID", PatientHelper.GetCurrentPatientID_string());
                // A null imageType leaves out the 图片用途 filter, so images of every use for the
                // current patient are returned.
                if (imageType != null)
                {
                    RequestHelper.AddParamToList("图片用途", imageType);
                }                
                string result = ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Screenage/GetInfosDT");
                Hashtable table = RequestHelper.StringToHashtable(result);
                if (table["a"].ToString() == "1")
                {
                    DataTable dt = RequestHelper.StringToDataTable(table["b"].ToString());
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        ScreenageModel model = new ScreenageModel();
                        Hashtable FieldsMapping = new Hashtable()
                        {
                            {"患者影像ID","ScreenageEncode"},
                            {"隶属诊所","HospitalEncode"},
                            {"患者ID","PatientEncode"},
                            {"医师ID","DoctorID"},
                            {"图片名称","ImageName"},
                            {"图片用途","ImageUse"},
                            {"备注","Remark"}
                        };
                        foreach (DictionaryEntry item in FieldsMapping)
                        {
                            string p = dt.Rows[i][item.Key.ToString()].ToString();
                            ReflectHelper.SetModelValue(item.Value.ToString(), p, model);
                        }
                        // ImagePath is the 图片路径 cell prefixed with ReqAndResHelper.Http; for
                        // example, a cell of "a/b.jpg" gives Http followed by "a/b.jpg".
                        model.ImagePath = ReqAndResHelper.Http + dt.Rows[i]["图片路径"].ToString();
                        list.Add(model);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("查询失败", ex);
            }
            return list;
        }
    }
}
