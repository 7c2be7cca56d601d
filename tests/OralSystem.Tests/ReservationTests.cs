/*
 * Covers reservations and reservation types, each test on a fresh clinic. Add builds a reservation
 * with fixed sex, phone and remark, a start of 00:00 and a chosen end and status, and asserts
 * InsertOrUpdate accepted it. The tests read rows back through GetDataListFromDB by day range,
 * optionally with a doctor ID ("0" for any) and a type name ("全部" for any), and Director finds the
 * signed-in employee in the doctor list so the dentist can be compared by ID and name.
 */
using System;
using System.Linq;
using OralSystem.Helpers;
using OralSystem.Models;
using Xunit;

namespace OralSystem.Tests
{
    [Collection("Server")]
    public class ReservationTests
    {
        private static Reservation_Model Add(string patient, DateTime day, string eventName, EmployeeModel dentist, string end = "10:30", string status = "未到达")
        {
            Reservation_Model model = new Reservation_Model
            {
                reservation_patient = patient,
                reservation_sex = "女",
                reservation_phone = "13800000000",
                reservation_event = eventName,
                reservation_dentist = dentist,
                reservation_date = day.ToString("yyyy-MM-dd"),
                reservation_time_start = "00:00",
                reservation_time_end = end,
                reservation_status = status,
                reservation_remark = "备注"
            };
            Assert.True(ReservationHelper.InsertOrUpdate(model));
            return model;
        }

        private static EmployeeModel Director()
        {
            return EmployeeHelper.GetDoctorList(false).Single(d => d.ID == EmployeeHelper.CurrentEmployee.ID);
        }

        [Fact]
        public void AddedReservationIsListedWithItsFields()
        {
            Clinic.SignInNew();
            DateTime day = DateTime.Today.AddDays(3);
            Add("李四", day, "洗牙", Director());

            Reservation_Model row = ReservationHelper.GetDataListFromDB(day, day, "0", "全部").Single();
            Assert.True(row.reservation_id > 0);
            Assert.Equal("李四", row.reservation_patient);
            Assert.Equal("女", row.reservation_sex);
            Assert.Equal("13800000000", row.reservation_phone);
            Assert.Equal("洗牙", row.reservation_event);
            Assert.Equal(day.ToString("yyyy-MM-dd"), row.reservation_date);
            // Start and end are joined by a double hyphen into the timeframe.
            Assert.Equal("00:00--10:30", row.reservation_timeframe);
            Assert.Equal("未到达", row.reservation_status);
            Assert.Equal("备注", row.reservation_remark);
            Assert.Equal(EmployeeHelper.CurrentEmployee.ID, row.reservation_dentist.ID);
            Assert.Equal(EmployeeHelper.CurrentEmployee.Name, row.reservation_dentist.Name);
        }

        [Fact]
        public void ListFiltersByInclusiveRangeDoctorAndTypeName()
        {
            Clinic.SignInNew();
            DateTime day = DateTime.Today;
            EmployeeModel director = Director();
            // The days before and three days after fall outside the queried range of today through
            // two days ahead.
            Add("范围前", day.AddDays(-1), "洗牙", director);
            Add("首日", day, "洗牙", director);
            Add("末日", day.AddDays(2), "补牙", director);
            Add("范围后", day.AddDays(3), "洗牙", director);
            // A dentist with an ID the clinic's director does not have, so the doctor filter can
            // exclude this row.
            Add("他医", day.AddDays(1), "洗牙", new EmployeeModel { ID = director.ID + 100, Name = "王医生" });

            Func<string, string, string[]> names = (doctor, type) => ReservationHelper.GetDataListFromDB(day, day.AddDays(2), doctor, type)
                .Select(r => r.reservation_patient).ToArray();
            // Both range ends are inclusive and rows come in date order; doctor "0" with "全部"
            // drops no row in range.
            Assert.Equal(new[] { "首日", "他医", "末日" }, names("0", "全部"));
            Assert.Equal(new[] { "首日", "末日" }, names(director.ID.ToString(), "全部"));
            Assert.Equal(new[] { "首日", "他医" }, names("0", "洗牙"));
            Assert.Equal(new[] { "末日" }, names(director.ID.ToString(), "补牙"));
        }

        [Fact]
        public void EditAndDeleteWorkOnTheListedRowOnly()
        {
            Clinic.SignInNew();
            DateTime day = DateTime.Today.AddDays(1);
            Add("张三", day, "洗牙", Director());
            Add("留下", day, "洗牙", Director());

            // A copy of the first listed row is edited and saved, leaving the listed object
            // untouched.
            Reservation_Model row = (Reservation_Model)ReflectHelper.Copy(ReservationHelper.GetDataListFromDB(day, day).First());
            row.reservation_status = "已到达";
            row.reservation_time_end = "11:45";
            // The copied row keeps its reservation ID, so the save updates it and the count stays
            // at two.
            Assert.True(ReservationHelper.InsertOrUpdate(row));
            Reservation_Model edited = ReservationHelper.GetDataListFromDB(day, day).Single(r => r.reservation_id == row.reservation_id);
            Assert.Equal("已到达", edited.reservation_status);
            Assert.Equal("11:45", edited.reservation_time_end);
            Assert.Equal(2, ReservationHelper.GetDataListFromDB(day, day).Count);

            Assert.True(ReservationHelper.Delete(row.reservation_id.ToString()));
            Assert.Equal("留下", ReservationHelper.GetDataListFromDB(day, day).Single().reservation_patient);
            // Deleting the same ID again reports false.
            Assert.False(ReservationHelper.Delete(row.reservation_id.ToString()));
        }

        /// <summary>
        /// LatePatientVM lists today's reservations (two arguments) and counts as late those not
        /// arrived whose "HH:mm" end time is before now.
        /// </summary>
        [Fact]
        public void TodaysListGivesWhatTheLateRuleCompares()
        {
            Clinic.SignInNew();
            Add("已过未到", DateTime.Today, "洗牙", Director(), "00:00");
            Add("已过已到", DateTime.Today, "洗牙", Director(), "00:00", "已到达");
            Add("明天", DateTime.Today.AddDays(1), "洗牙", Director(), "00:00");

            // End times are compared as "HH:mm" strings, which sort the same way as the times they
            // hold.
            string now = DateTime.Now.ToString("HH:mm");
            string[] late = ReservationHelper.GetDataListFromDB(DateTime.Now, DateTime.Now)
                .Where(r => string.Compare(now, r.reservation_time_end) > 0 && r.reservation_status != "已到达")
                .Select(r => r.reservation_patient).ToArray();
            // Today's range returns both of today's rows whatever their status, and not
            // tomorrow's.
            Assert.Equal(2, ReservationHelper.GetDataListFromDB(DateTime.Now, DateTime.Now).Count);
            // At exactly 00:00 no end time of 00:00 is before now, so the late check is skipped
            // then.
            if (now != "00:00")
            {
                Assert.Equal(new[] { "已过未到" }, late);
            }
        }

        [Fact]
        public void TypesAreSavedRenamedAndListedAfterThePlaceholder()
        {
            Clinic.SignInNew();
            Assert.True(ReservationConfigHelper.InsertOrUpdate_type(new ReservationEventModel { TypeName = "洗牙" }));
            Assert.True(ReservationConfigHelper.InsertOrUpdate_type(new ReservationEventModel { TypeName = "补牙" }));

            // Index 0 is the placeholder, so index 1 is the first saved type.
            ReservationEventModel first = ReservationConfigHelper.GetDataListFromDB_type()[1];
            first.TypeName = "拔牙";
            // The listed type keeps its TypeID, so saving renames it instead of adding a third
            // type.
            Assert.True(ReservationConfigHelper.InsertOrUpdate_type(first));

            Assert.Equal(new[] { "请选择", "拔牙", "补牙" }, ReservationConfigHelper.GetDataListFromDB_type().Select(t => t.TypeName));
            // Passing true puts the any-type entry used by the list filter in place of the
            // placeholder.
            Assert.Equal(new[] { "全部", "拔牙", "补牙" }, ReservationConfigHelper.GetDataListFromDB_type(true).Select(t => t.TypeName));
            // Every saved type has a positive ID; the placeholder is skipped.
            Assert.All(ReservationConfigHelper.GetDataListFromDB_type().Skip(1), t => Assert.True(t.TypeID > 0));
        }
    }
}
