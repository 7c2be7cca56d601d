/*
 * Exercises the patient tab against a running server: each test signs a fresh clinic in through
 * Clinic.SignInNew, creates patients and visits by posting the same forms the application helpers
 * post, then checks view models, helpers and messenger traffic. Post is the shared path for those
 * forms: it adds the token and the name/value pairs to RequestHelper's parameter list, sends them
 * to the named action and parses the reply into a Hashtable whose "a" entry is "1" on success.
 * PatientHelper.CurrentPatient and CurrentTreatInfo are static and read by the view models, so
 * tests set CurrentTreatInfo before building a view model and several clear it afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using GalaSoft.MvvmLight.Messaging;
using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.ViewModels;
using Xunit;

namespace OralSystem.Tests
{
    /// <summary>
    /// The patient tab. PatientHelper.InsertPatientToDB/SavePatientToDB/Delete and TreatRegisterHelper
    /// .InsertOrUpdate/Get_TreatmentInfo name MessageBox in their bodies and cannot run under Mono: their
    /// forms are posted here as those helpers post them.
    /// </summary>
    [Collection("Server")]
    public class PatientTests
    {
        [Fact]
        public void PatientListSelectsNewestAndSearchMatchesNameInitialsPhoneOrCaseNumber()
        {
            Clinic.SignInNew();
            double first = AddPatient("张三", "13800000001");
            double second = AddPatient("李四", "13900000002");
            // Cleared so AllPeopleVM2 picks the head of the list instead of restoring the patient
            // of a current visit, which the next test covers.
            PatientHelper.CurrentTreatInfo = null;
            List<object> changes = new List<object>();
            // Collects every object sent under the ChangePatient token; the list itself is the
            // recipient, so Unregister(changes) later removes only this handler.
            Messenger.Default.Register<object>(changes, AppMessageHelper.PatientMessageTypes.ChangePatient, changes.Add);

            AllPeopleVM2 vm = new AllPeopleVM2();
            TreeViewData group = vm.TreeViewDatas.Single();
            // The list is newest first, so the second patient added comes before the first, and
            // the view model makes that head item current as it is built.
            Assert.Equal(new[] { second, first }, group.PatientList.Select(p => p.BaseInfo.PatientNum));
            Assert.Same(group.PatientList[0], PatientHelper.CurrentPatient);

            // Selecting the older patient must both set CurrentPatient and send that same object
            // as a ChangePatient message.
            vm.TreeView_SelectedItemChanged_all.Execute(group.PatientList[1]);
            Assert.Equal(first, PatientHelper.CurrentPatient.BaseInfo.PatientNum);
            Assert.Same(PatientHelper.CurrentPatient, changes.Last());
            // Only the selected item has CanExcute set, so moving the selection to the older
            // patient clears the flag on the newer one.
            Assert.False(group.PatientList[0].CanExcute);
            Assert.True(group.PatientList[1].CanExcute);
            Messenger.Default.Unregister(changes);

            // Each query must narrow the single group to the second patient alone: by a name
            // character, by the lowercase NameLogogram letters, by a phone prefix, and by "ZB"
            // followed by the patient number.
            foreach (string query in new[] { "李", "ls", "1390", "ZB" + second })
            {
                vm.QueryCommand.Execute(query);
                Assert.Equal(second, vm.TreeViewDatas.Single().PatientList.Single().BaseInfo.PatientNum);
            }
            // A name no patient has leaves the one group in place but with an empty list.
            vm.QueryCommand.Execute("王");
            Assert.Empty(vm.TreeViewDatas.Single().PatientList);
        }

        [Fact]
        public void PatientListRestoresThePatientOfTheCurrentVisitAsItsTreeItem()
        {
            Clinic.SignInNew();
            double id = AddPatient("张三", "13800000001");
            AddPatient("李四", "13900000002");
            // The visit's patient is a bare model carrying only the number; the view model must
            // hand back its own tree item for that number, not this object.
            PatientHelper.CurrentTreatInfo = new TreatmentInfoModel { Patient = new PatientModel { BaseInfo = new PatientBaseInfoModel { PatientNum = id } } };

            AllPeopleVM2 vm = new AllPeopleVM2();
            PatientModel item = vm.TreeViewDatas.Single().PatientList.Single(p => p.BaseInfo.PatientNum == id);
            Assert.Same(item, vm.SelectedPatient);
            Assert.True(item.CanExcute);
            // Cleared so the static visit does not carry into later tests of the collection.
            PatientHelper.CurrentTreatInfo = null;
        }

        [Fact]
        public void DoctorWithOnlyTheSpecifiedRightListsOwnPatientsWithoutPrompt()
        {
            Clinic.SignInNew();
            AddPatient("张三", "13800000001");
            // The second patient is assigned to a doctor with ID 99 rather than the signed-in
            // director, so only the first belongs to the current employee.
            AddPatient("李四", "13900000002", "99", "王医生");
            Assert.Equal(2, PatientHelper.GetPatientListFromDB().Count);

            // Removing that right from the current employee's in-memory authority list is enough
            // for the next list to hold only the patient whose doctor is the signed-in employee.
            EmployeeHelper.CurrentEmployee.AuthorityList.Remove(EmployeeHelper.CurrentEmployee.AuthorityList.Single(f => f.FunctionName == "查看所有患者信息"));
            Assert.Equal("张三", PatientHelper.GetPatientListFromDB().Single().BaseInfo.Name);
        }

        [Fact]
        public void NewPatientGetsFirstVisitAndANumberedSaveUpdatesIt()
        {
            Clinic.SignInNew();
            double id = AddPatient("张三", "13800000001");
            // Adding a patient also records one visit for today, numbered 1, under the doctor ID
            // from the form and showing the doctor's name.
            DataRow visit = Visits(DateTime.Now, DateTime.Now).Rows.Cast<DataRow>().Single();
            Assert.Equal(id.ToString(), visit["PatientID"]);
            Assert.Equal("1", visit["TreatNumber"]);
            Assert.Equal(EmployeeHelper.CurrentEmployee.ID.ToString(), visit["DoctorID"]);
            Assert.Equal("张医生", visit["本次就诊医生"]);

            // Posting a nonzero patient number updates that patient instead of inserting one; the
            // empty age comes back as null and the birth date string as empty, and no second visit
            // is created.
            Assert.Equal("1", Post("Patient/InsertOrUpdate2", PatientForm(id.ToString(), "张三丰", "13800000009"))["a"]);
            PatientModel patient = PatientHelper.GetPatientListFromDB().Single();
            Assert.Equal("张三丰", patient.BaseInfo.Name);
            Assert.Equal("13800000009", patient.BaseInfo.Phone);
            Assert.Null(patient.BaseInfo.Age);
            Assert.Equal(string.Empty, patient.BaseInfo.BornTimeStr);
            Assert.Single(Visits(null, null).Rows);
        }

        [Fact]
        public void VisitsListByDayRangeAndDeleteByIdOrByPatient()
        {
            Clinic.SignInNew();
            double id = AddPatient("张三", "13800000001");
            // Two extra visits for the first patient, three and ten days back, so the day ranges
            // below each catch a different count.
            AddVisit(id, DateTime.Now.AddDays(-3));
            AddVisit(id, DateTime.Now.AddDays(-10));
            double other = AddPatient("李四", "13900000002");
            // Today holds the first visits of both patients (2); starting six days back adds the
            // three-day-old visit (3); null dates send no range and return all four.
            Assert.Equal(2, Visits(DateTime.Now, DateTime.Now).Rows.Count);
            Assert.Equal(3, Visits(DateTime.Now.AddDays(-6), DateTime.Now).Rows.Count);
            Assert.Equal(4, Visits(null, null).Rows.Count);

            // From six days back to yesterday only the three-day-old visit falls in range, so row
            // 0 is that visit.
            string week = Visits(DateTime.Now.AddDays(-6), DateTime.Now.AddDays(-1)).Rows[0]["ID"].ToString();
            Assert.True(TreatRegisterHelper.DeleteByID(week));
            // Deleting the same ID a second time reports false, since no row remains to remove.
            Assert.False(TreatRegisterHelper.DeleteByID(week));
            Assert.Equal(3, Visits(null, null).Rows.Count);

            // Removes every visit of the first patient at once, leaving only the second patient's
            // first visit.
            Assert.True(TreatRegisterHelper.DeleteByPatientId(id.ToString()));
            Assert.Equal(other.ToString(), Visits(null, null).Rows.Cast<DataRow>().Single()["PatientID"]);

            // Deleting the second patient also removes its remaining visit, so the patient list
            // keeps only the first patient and no visits are left.
            Assert.Equal("1", Post("Patient/Delete", "患者编号", other.ToString())["a"]);
            Assert.Equal(id, PatientHelper.GetPatientListFromDB().Single().BaseInfo.PatientNum);
            Assert.Empty(Visits(null, null).Rows);
        }

        [Fact]
        public void RecentPatientsSearchSelectsAndCountsTheMatches()
        {
            Clinic.SignInNew();
            double first = AddPatient("张三", "13800000001");
            AddPatient("李四", "13900000002");
            PatientHelper.CurrentTreatInfo = null;
            TodayPeopleVM vm = new TodayPeopleVM();
            // A query on the recent-patients view selects its first match, and the group's Count
            // reports how many matched.
            vm.QueryCommand.Execute("张");
            Assert.Equal(first, vm.SelectedPatient.BaseInfo.PatientNum);
            Assert.Equal(1, vm.TreeViewDatas.Single().Count);
            PatientHelper.CurrentTreatInfo = null;
        }

        [Fact]
        public void SelectedVisitUpdatesTheMainWindowHeader()
        {
            Clinic.SignInNew();
            // Built before the message is sent so it is there to receive it.
            MainWindowVM main = new MainWindowVM();
            TreatmentInfoModel visit = new TreatmentInfoModel { Patient = new PatientModel() };
            PatientHelper.CurrentTreatInfo = visit;
            // The header takes the static CurrentTreatInfo rather than the sent patient object, as
            // the Same check against the visit shows.
            Messenger.Default.Send<object>(visit.Patient, AppMessageHelper.TreatmentInfoMessageTypes.SelectChangeed);
            Assert.Same(visit, main.CurrentPatient);
            PatientHelper.CurrentTreatInfo = null;
        }

        [Fact]
        public void PatientChosenInTheListIsShownInTheMainWindowHeader()
        {
            Clinic.SignInNew();
            AddPatient("张三", "13800000001");
            AddPatient("李四", "13900000002");
            PatientHelper.CurrentTreatInfo = null;
            MainWindowVM main = new MainWindowVM();
            AllPeopleVM2 vm = new AllPeopleVM2();
            // Item 1 of the newest-first list is the older patient; choosing it fills the header
            // of a main window built beforehand, without any visit set.
            vm.TreeView_SelectedItemChanged_all.Execute(vm.TreeViewDatas.Single().PatientList[1]);
            Assert.Equal("张三", main.CurrentPatient.Patient.BaseInfo.Name);
        }

        [Fact]
        public void SavedPatientStaysCurrentAndAnAddedOneBecomesCurrent()
        {
            Clinic.SignInNew();
            double first = AddPatient("张三", "13800000001");
            AddPatient("李四", "13900000002");
            PatientHelper.CurrentTreatInfo = null;
            AllPeopleVM2 vm = new AllPeopleVM2();
            // Selects the older patient so the save below is of the currently selected patient.
            vm.TreeView_SelectedItemChanged_all.Execute(vm.TreeViewDatas.Single().PatientList[1]);

            // What SavePatientToDB posts, then sends when the save succeeded.
            Assert.Equal("1", Post("Patient/InsertOrUpdate2", PatientForm(first.ToString(), "张三丰", "13800000001"))["a"]);
            // With a patient number the message keeps that patient selected and refreshes
            // CurrentPatient, so it shows the saved name.
            Messenger.Default.Send<string>(first.ToString(), AppMessageHelper.PatientMessageTypes.AddPatientCompleted);
            Assert.Equal(first, vm.SelectedPatient.BaseInfo.PatientNum);
            Assert.Equal("张三丰", PatientHelper.CurrentPatient.BaseInfo.Name);

            // InsertPatientToDB sends null.
            double third = AddPatient("王五", "13700000003");
            // With null the view model selects the newest patient, which is the one just added.
            Messenger.Default.Send<string>(null, AppMessageHelper.PatientMessageTypes.AddPatientCompleted);
            Assert.Equal(third, vm.SelectedPatient.BaseInfo.PatientNum);
            Assert.Equal(third, PatientHelper.CurrentPatient.BaseInfo.PatientNum);
        }

        [Fact]
        public void AvatarIsTheNewestUploadServedBackAndDefaultWhenNone()
        {
            Clinic.SignInNew();
            PatientHelper.CurrentTreatInfo = null;
            AddPatient("张三", "13800000001");
            PatientHelper.CurrentPatient = PatientHelper.GetPatientListFromDB().Single();
            // With no avatar upload the path is the default local image.
            Assert.Equal("/Images/Menu/moren.png", PatientHelper.GetImagePath());

            byte[] last = null;
            // Eleven uploads whose contents differ only in the byte set from i, so the downloaded
            // bytes identify which upload is served.
            for (int i = 1; i <= 11; i++)
            {
                last = new byte[] { 137, 80, 78, 71, (byte)i, 0, 13, 10 };
                // Upload waits until i avatar images are listed, so each upload is in place before
                // the next starts.
                Upload(last, "头像", i);
            }
            string path = PatientHelper.GetImagePath();
            Assert.StartsWith(so.ReqAndResHelper.Http + "Upload/", path);
            // The served bytes equal those of the eleventh upload: the newest avatar of the eleven
            // is the one returned.
            Assert.Equal(last, new WebClient().DownloadData(path));
        }

        [Fact]
        public void ImagesPageListsUploadsOfTheCurrentPatientAndDeletes()
        {
            Clinic.SignInNew();
            AddPatient("张三", "13800000001");
            PatientHelper.CurrentTreatInfo = null;
            PatientHelper.CurrentPatient = PatientHelper.GetPatientListFromDB().Single();
            Upload(new byte[] { 1, 2, 3 }, "影像", 1);
            Upload(new byte[] { 4, 5 }, "头像", 1);

            ScreenageRootVM vm = new ScreenageRootVM();
            // Both uses are listed for the current patient, in the order they were uploaded.
            Assert.Equal(new[] { "影像", "头像" }, vm.ImageList.Select(m => m.ImageUse));
            Assert.True(ScreenageHelper.Delete(vm.ImageList[0].ImagePath));
            // Deleting does not refresh the view model by itself; the Init message makes it reload
            // its list.
            Messenger.Default.Send<object>(null, AppMessageHelper.ScreenageMessageTypes.Init);
            Assert.Equal("头像", vm.ImageList.Single().ImageUse);
        }

        private static double AddPatient(string name, string phone, string doctorId = null, string doctor = null)
        {
            // A patient number of "0" makes the post an insert rather than an update.
            Hashtable reply = Post("Patient/InsertOrUpdate2", PatientForm("0", name, phone, doctorId, doctor));
            Assert.Equal("1", reply["a"]);
            // The new number is read back by name, so names must be unique within a test or Single
            // throws.
            return PatientHelper.GetPatientListFromDB().Single(p => p.BaseInfo.Name == name).BaseInfo.PatientNum;
        }

        /// <summary>
        /// The form PatientHelper.InsertPatientToDB and SavePatientToDB post (other fields left empty).
        /// </summary>
        private static string[] PatientForm(string id, string name, string phone, string doctorId = null, string doctor = null)
        {
            // Items alternate name then value, as Post reads them; NameLogogram comes from the
            // model for this name, age is sent empty, the date is today, and the doctor defaults
            // to the signed-in employee.
            return new[]
            {
                "患者编号", id, "门诊编号", RequestHelper.HospitalNum, "主治医生", doctor ?? EmployeeHelper.CurrentEmployee.Name,
                "主治医生编号", doctorId ?? EmployeeHelper.CurrentEmployee.ID.ToString(), "患者姓名", name,
                "NameLogogram", new PatientBaseInfoModel { Name = name }.NameLogogram, "年龄", "", "手机号码", phone,
                "登记时间", DateTime.Now.ToString("yyyy-MM-dd")
            };
        }

        /// <summary>
        /// The form TreatRegisterHelper.InsertOrUpdate posts for a new visit (再次就诊).
        /// </summary>
        private static void AddVisit(double patient, DateTime day)
        {
            // TreatNumber 2 marks a repeat visit; both costs are zero and the date is given to the
            // day.
            Assert.Equal("1", Post("Patient/InsertOrUpdateTodayTreatInfo", "ID", "0", "PatientID", patient.ToString(),
                "DoctorID", EmployeeHelper.CurrentEmployee.ID.ToString(), "DisposalCost", "0", "PrescriptionCost", "0",
                "TreatNumber", "2", "TreatDate", day.ToString("yyyy-MM-dd"))["a"]);
        }

        /// <summary>
        /// The visits as TreatRegisterHelper.Get_TreatmentInfo asks for them (a director: no doctor filter).
        /// </summary>
        private static DataTable Visits(DateTime? start, DateTime? end)
        {
            // DoctorId is sent as null, so no doctor filter applies.
            List<string> form = new List<string> { "DoctorId", null };
            // Dates are added only when start has a value, and end must then be non-null too,
            // since end.Value is read.
            if (start != null)
            {
                form.AddRange(new[] { "StartDate", start.Value.ToString("yyyy-MM-dd"), "EndDate", end.Value.ToString("yyyy-MM-dd") });
            }
            Hashtable reply = Post("Patient/GetTreatmentInfo", form.ToArray());
            Assert.Equal("1", reply["a"]);
            // The "b" entry holds the table as a string, which RequestHelper turns into a
            // DataTable.
            return RequestHelper.StringToDataTable(reply["b"].ToString());
        }

        private static Hashtable Post(string action, params string[] form)
        {
            // Starts the parameter list anew for this request before the token goes in.
            RequestHelper.InitParamList();
            RequestHelper.AddParamToList("Token", RequestHelper.Token);
            // Steps by two, taking form as name/value pairs, so form must have an even length.
            for (int i = 0; i < form.Length; i += 2)
            {
                RequestHelper.AddParamToList(form[i], form[i + 1]);
            }
            return RequestHelper.StringToHashtable(so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), action));
        }

        /// <summary>
        /// Uploads through ScreenageHelper (asynchronous) and waits until the image is listed.
        /// </summary>
        private static void Upload(byte[] content, string use, int count)
        {
            // A fresh temporary file per upload, sent under the fixed display name 照片.png.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(file, content);
            Assert.True(ScreenageHelper.UploadScreenage(file, "照片.png", use));
            // Polls up to 100 times at 50 ms, about five seconds, until count images of this use
            // are listed, then requires exactly count.
            for (int wait = 0; wait < 100 && ScreenageHelper.GetDataListFromDB_Detail(use).Count < count; wait++)
            {
                Thread.Sleep(50);
            }
            Assert.Equal(count, ScreenageHelper.GetDataListFromDB_Detail(use).Count);
        }
    }
}
