/*
 * Checks revisit records. NewRevisit builds one for a patient number with fixed reminder content,
 * a fixed second date and the current employee as both executor and dentist. GetDataListFromDB
 * lists only revisits of the patient chosen through Clinic.SelectPatient, while
 * GetDataListFromDB_All lists across patients, filtered by day range, name, doctor ID and state.
 */
using System;
using System.Linq;
using OralSystem.Helpers;
using OralSystem.Models;
using Xunit;

namespace OralSystem.Tests
{
    [Collection("Server")]
    public class RevisitTests
    {
        private static Revisit_Model NewRevisit(double patient, string name, string date, string state)
        {
            return new Revisit_Model
            {
                PatientEncode = patient,
                revisit_patient = name,
                revisit_date = date,
                revisit_date_r = "2026-12-01",
                revisit_status = state,
                revisit_content = "复诊提醒",
                revisit_executor = EmployeeHelper.CurrentEmployee,
                revisit_dentist = EmployeeHelper.CurrentEmployee
            };
        }

        [Fact]
        public void RevisitOfThePatientIsAddedEditedAndDeleted()
        {
            Clinic.SignInNew();
            // Selecting patient 7 limits the plain list to revisits whose PatientEncode is 7, so
            // patient 8's revisit stays out.
            Clinic.SelectPatient(7);
            Assert.True(RevisitHelper.InsertOrUpdate(NewRevisit(7, "王五", "2026-12-10", "未回访")));
            Assert.True(RevisitHelper.InsertOrUpdate(NewRevisit(8, "赵六", "2026-12-10", "未回访")));

            Revisit_Model saved = Assert.Single(RevisitHelper.GetDataListFromDB());
            Assert.Equal("王五", saved.revisit_patient);
            Assert.Equal(EmployeeHelper.CurrentEmployee.ID, saved.revisit_executor.ID);

            saved.revisit_status = "已回访";
            saved.revisit_result = "恢复良好";
            // The listed RevisitID makes the save an update, so the list still holds one row.
            Assert.True(RevisitHelper.InsertOrUpdate(saved));
            Revisit_Model edited = Assert.Single(RevisitHelper.GetDataListFromDB());
            Assert.Equal(saved.RevisitID, edited.RevisitID);
            Assert.Equal("恢复良好", edited.revisit_result);

            // The delete takes the patient number as an argument, so it removes patient 7's
            // revisit while patient 8 is selected.
            Clinic.SelectPatient(8);
            Assert.True(RevisitHelper.Delete(edited.RevisitID.ToString(), edited.PatientEncode.ToString()));
            Clinic.SelectPatient(7);
            Assert.Empty(RevisitHelper.GetDataListFromDB());
        }

        [Fact]
        public void AllRevisitsAreFilteredByInclusiveDatesNameDoctorAndState()
        {
            Clinic.SignInNew();
            RevisitHelper.InsertOrUpdate(NewRevisit(1, "王五", "2026-12-01", "未回访"));
            RevisitHelper.InsertOrUpdate(NewRevisit(2, "王小二", "2026-12-05", "已回访"));
            RevisitHelper.InsertOrUpdate(NewRevisit(3, "赵六", "2026-12-09", "未回访"));
            string doctor = EmployeeHelper.CurrentEmployee.ID.ToString();

            // Null dates and name, doctor "0" and "全部" leave all three rows.
            Assert.Equal(3, RevisitHelper.GetDataListFromDB_All(null, null, null, "0", "全部").Count);
            // The start's time of day does not exclude a row on that day and the end day is
            // inclusive, so the first two rows match and the third does not.
            Assert.Equal(new[] { "王五", "王小二" }, RevisitHelper.GetDataListFromDB_All(new DateTime(2026, 12, 1, 9, 0, 0), new DateTime(2026, 12, 5), null, null, "全部").Select(p => p.revisit_patient));
            // The name filter keeps both names beginning with 王.
            Assert.Equal(2, RevisitHelper.GetDataListFromDB_All(null, null, "王", doctor, "全部").Count);
            // A doctor ID no row has returns nothing.
            Assert.Empty(RevisitHelper.GetDataListFromDB_All(null, null, null, (EmployeeHelper.CurrentEmployee.ID + 1).ToString(), "全部"));
            // A state other than "全部" keeps only rows in that state.
            Assert.Equal("王小二", Assert.Single(RevisitHelper.GetDataListFromDB_All(null, null, null, null, "已回访")).revisit_patient);
        }
    }
}
