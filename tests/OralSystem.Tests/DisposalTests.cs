/*
 * Integration tests for treatment (disposal) records and tooth-position codes, run against the
 * shared server inside a freshly signed-in clinic. They cover saving and regrouping a patient's
 * records by day, the cross-patient query with its date, name and doctor filters, the charge-state
 * update, how viewing rights narrow the list, the day view model's add command, and how tooth
 * codes are scoped to a clinic. Row builds each record, with the signed-in employee as the default
 * doctor.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.ViewModels;
using Xunit;

namespace OralSystem.Tests
{
    [Collection("Server")]
    public class DisposalTests
    {
        /// <summary>
        /// When no doctor is passed, the record belongs to the signed-in employee, which the rights
        /// test depends on.
        /// </summary>
        private static DisposalRecordModel Row(double patient, string date, string name, double price, int count, EmployeeModel doctor = null)
        {
            return new DisposalRecordModel
            {
                PatientEncode = patient, DisposalDateTimeStr = date, DisposalName = name, DisposalPrice = price,
                DisposalCount = count, Doctor = doctor ?? EmployeeHelper.CurrentEmployee, TreatTime = "复诊"
            };
        }

        [Fact]
        public void SavedDayIsListedGroupedAndResavedInPlace()
        {
            Clinic.SignInNew();
            Clinic.SelectPatient(1);
            Assert.True(DisposalRecordHelper.InsertOrUpdate(Row(1, "2024-03-05 09:30:00", "洁牙", 80.5, 2)));
            Assert.True(DisposalRecordHelper.InsertOrUpdate(Row(1, "2024-03-05 09:30:00", "补牙", 100, 1)));
            Assert.True(DisposalRecordHelper.InsertOrUpdate(Row(1, "2024-03-01 10:00:00", "拔牙", 50, 1)));
            // This row belongs to patient 2, so it must not show up in patient 1's list.
            Assert.True(DisposalRecordHelper.InsertOrUpdate(Row(2, "2024-03-05 09:30:00", "洁牙", 80.5, 1)));

            var days = DisposalRecordHelper.GetDataListFromDB().OrderByDescending(d => d.DisposalDateTimeStr)
                .GroupBy(p => p.DisposalDateTimeStr.Substring(0, 10)).ToList();
            Assert.Equal(new[] { "2024-03-05", "2024-03-01" }, days.Select(d => d.Key));
            DisposalRecordModel scaling = days[0].Single(r => r.DisposalName == "洁牙");
            Assert.Equal(2, days[0].Count());
            // The total is price × count: 80.5 × 2 = 161.
            Assert.Equal(161, scaling.DisposalTotalPrice);
            Assert.Equal(EmployeeHelper.CurrentEmployee.ID, scaling.Doctor.ID);
            Assert.Equal("复诊", scaling.TreatTime);
            Assert.Equal("未收费", scaling.ChargeState);

            scaling.DisposalCount = 3;
            // Resaving a loaded row updates it in place, so there are still three rows, and its
            // total becomes 80.5 × 3 = 241.5.
            Assert.True(DisposalRecordHelper.InsertOrUpdate(scaling));
            var again = DisposalRecordHelper.GetDataListFromDB();
            Assert.Equal(3, again.Count);
            Assert.Equal(241.5, again.Single(r => r.DisposalNum == scaling.DisposalNum).DisposalTotalPrice);
        }

        /// <summary>
        /// Registers a patient as the patient page does (PatientHelper.InsertPatientToDB shows a
        /// message box, so the same form is posted here).
        /// </summary>
        private static double NewPatient(string name)
        {
            // The form is built by hand with the session token and patient number "0". The new
            // patient's number is read from the "b" entry of the parsed response.
            RequestHelper.InitParamList();
            RequestHelper.AddParamToList("Token", RequestHelper.Token);
            RequestHelper.AddParamToList("患者编号", "0");
            RequestHelper.AddParamToList("患者姓名", name);
            RequestHelper.AddParamToList("登记时间", "2024-03-01");
            return Convert.ToDouble(RequestHelper.StringToHashtable(so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), "Patient/InsertOrUpdate2"))["b"]);
        }

        [Fact]
        public void AllPatientsQueryJoinsNamesWithinTheDateRange()
        {
            Clinic.SignInNew();
            double zhang = NewPatient("张三"), li = NewPatient("李四");
            var other = new EmployeeModel { ID = 999, Name = "李医生" };
            Assert.True(DisposalRecordHelper.InsertOrUpdate(Row(zhang, "2024-03-04 10:00:00", "洁牙", 80, 1)));
            Assert.True(DisposalRecordHelper.InsertOrUpdate(Row(zhang, "2024-03-05 23:59:59", "补牙", 100, 1)));
            Assert.True(DisposalRecordHelper.InsertOrUpdate(Row(zhang, "2024-03-06 00:00:00", "拔牙", 50, 1)));
            Assert.True(DisposalRecordHelper.InsertOrUpdate(Row(li, "2024-03-05 09:00:00", "洁牙", 80, 1, other)));
            DateTime day = new DateTime(2024, 3, 5);

            // A range of one day keeps 23:59:59 on that day but leaves out midnight of the next
            // day and the day before. Doctor "0" applies no doctor filter here, since rows from
            // both doctors come back.
            var rows = DisposalRecordHelper.GetDataListFromDB_All(day, day, "", "0");
            Assert.Equal(new[] { "补牙 张三", "洁牙 李四" }, rows.Select(r => r.DisposalName + " " + r.PatientName));
            // Grouping by date and patient number gives one group per patient visit, here two.
            Assert.Equal(2, rows.GroupBy(p => p.DisposalDateTimeStr.Substring(0, 10) + "  " + p.PatientEncode).Count());

            // The name filter matches part of the patient name, and the doctor filter matches by
            // employee id. With no dates and a null doctor, all four rows come back.
            Assert.Equal("补牙", DisposalRecordHelper.GetDataListFromDB_All(day, day, "张", "0").Single().DisposalName);
            Assert.Equal("李四", DisposalRecordHelper.GetDataListFromDB_All(null, null, "", "999").Single().PatientName);
            Assert.Equal(4, DisposalRecordHelper.GetDataListFromDB_All(null, null, "", null).Count);
        }

        [Fact]
        public void ChargeStateUpdateLeavesTheOtherColumns()
        {
            Clinic.SignInNew();
            Clinic.SelectPatient(3);
            DisposalRecordModel row = Row(3, "2024-04-02 08:00:00", "根管治疗", 300, 1);
            row.DisposalRemark = "左上";
            row.TeethPositionEncode = "12";
            Assert.True(DisposalRecordHelper.InsertOrUpdate(row));
            double id = DisposalRecordHelper.GetDataListFromDB().Single().DisposalNum;

            // The update writes only the charge state; every other stored column must come back
            // exactly as it was saved.
            Assert.True(DisposalRecordHelper.UpdateChargeState(id));

            DisposalRecordModel saved = DisposalRecordHelper.GetDataListFromDB().Single();
            Assert.Equal("正常收费", saved.ChargeState);
            Assert.Equal(new object[] { "根管治疗", "左上", "12", 300.0, 1, "2024-04-02 08:00:00", 3.0 },
                new object[] { saved.DisposalName, saved.DisposalRemark, saved.TeethPositionEncode, saved.DisposalPrice, saved.DisposalCount, saved.DisposalDateTimeStr, saved.PatientEncode });
        }

        [Fact]
        public void SpecifiedDoctorRightListsOnlyOwnRecords()
        {
            Clinic.SignInNew();
            Clinic.SelectPatient(4);
            Assert.True(DisposalRecordHelper.InsertOrUpdate(Row(4, "2024-05-01 09:00:00", "洁牙", 80, 1)));
            Assert.True(DisposalRecordHelper.InsertOrUpdate(Row(4, "2024-05-01 09:00:00", "补牙", 100, 1, new EmployeeModel { ID = 999, Name = "李医生" })));
            Assert.Equal(2, DisposalRecordHelper.GetDataListFromDB().Count);

            // The rights are removed from the signed-in employee's list in memory, and each later
            // read applies whatever rights remain.
            var rights = EmployeeHelper.CurrentEmployee.AuthorityList;
            // Without the right to see all records, only the signed-in doctor's own record is
            // listed.
            rights.Remove(rights.Single(a => a.FunctionName == "查看所有的处置记录"));
            Assert.Equal("洁牙", DisposalRecordHelper.GetDataListFromDB().Single().DisposalName);

            rights.Remove(rights.Single(a => a.FunctionName == "查看指定医生的处置记录"));
            Assert.Empty(DisposalRecordHelper.GetDataListFromDB());
        }

        [Fact]
        public void AddedRowCountsInTheDayTotal()
        {
            Clinic.SignInNew();
            Clinic.SelectPatient(5);
            var day = new DisposalInfoVM { DisposalInfoList = new ObservableCollection<DisposalRecordModel> { Row(5, "2024-06-01 09:00:00", "洁牙", 80, 1) } };

            // The added row takes the date and time of the row already in the day and gets a
            // tooth-position code of its own.
            day.AddCommand.Execute(null);

            DisposalRecordModel added = day.DisposalInfoList[1];
            Assert.False(string.IsNullOrEmpty(added.TeethPositionEncode));
            Assert.Equal("2024-06-01 09:00:00", added.DisposalDateTimeStr);
            added.DisposalPrice = 50;
            added.DisposalCount = 2;
            // The day total covers every row: 80 + 50 × 2 = 180.
            Assert.Equal(180, day.ItemTotalPrice);
        }

        [Fact]
        public void ToothCodeIsInsertedUpdatedAndReadBackInItsClinicOnly()
        {
            Clinic.SignInNew();
            string code = TeethPositionHelper.InsertDataToDB_Info(new TeethPositionModel { LeftTop_P = "13", RightDown_B = "2" });
            Assert.False(string.IsNullOrEmpty(code));
            TeethPositionModel read = TeethPositionHelper.GetDataListFromDB(code).Single();
            // Quadrants that were never set read back as empty strings.
            Assert.Equal(new[] { code, "13", "", "2" }, new[] { read.TeethPositionEncode, read.LeftTop_P, read.LeftDown_P, read.RightDown_B });

            // An update writes every quadrant, so the LeftTop_P left unset in this model reads
            // back empty as well.
            Assert.True(TeethPositionHelper.UpdateDataToDB_Info(new TeethPositionModel { TeethPositionEncode = code, LeftDown_P = "78" }));
            read = TeethPositionHelper.GetDataListFromDB(code).Single();
            Assert.Equal(new[] { "", "78", "" }, new[] { read.LeftTop_P, read.LeftDown_P, read.RightDown_B });

            // Codes belong to the clinic that created them; a newly signed-in clinic finds nothing
            // under the same code.
            Clinic.SignInNew();
            Assert.Empty(TeethPositionHelper.GetDataListFromDB(code));
        }
    }
}
