using System.Linq;
using OralSystem.Helpers;
using OralSystem.Models;
using Xunit;

namespace OralSystem.Tests
{
    [Collection("Server")]
    public class PrescriptionTests
    {
        /// <summary>
        /// A fresh clinic, its director signed in, and a patient under treatment by the director.
        /// </summary>
        internal static EmployeeModel SignInWithPatient(double patientNum)
        {
            Clinic.SignInNew();
            SelectPatient(patientNum);
            return EmployeeHelper.CurrentEmployee;
        }

        internal static void SelectPatient(double patientNum)
        {
            PatientModel patient = new PatientModel { BaseInfo = new PatientBaseInfoModel { PatientNum = patientNum } };
            PatientHelper.CurrentPatient = patient;
            PatientHelper.CurrentTreatInfo = new TreatmentInfoModel { Patient = patient, Doctor = EmployeeHelper.CurrentEmployee };
        }

        private static PrescriptionInfoModel Header(string remark, double total, string time)
        {
            return new PrescriptionInfoModel { Doctor = EmployeeHelper.CurrentEmployee, Remark = remark, TotalPrice = total, PrescriptionDatetimeStr = time };
        }

        [Fact]
        public void PrescriptionsOfThePatientAreAddedEditedAndDeleted()
        {
            EmployeeModel doctor = SignInWithPatient(7);
            double later = PrescriptionHelper.InsertOrUpdata_Info(Header("后开", 20, "2024-03-02 09:00:00"));
            double first = PrescriptionHelper.InsertOrUpdata_Info(Header("先开", 12.5, "2024-03-01 10:30:00"));
            Assert.True(first > 0 && later > 0 && first != later);
            SelectPatient(8);
            PrescriptionHelper.InsertOrUpdata_Info(Header("别人的", 1, "2024-03-01 08:00:00"));
            SelectPatient(7);

            var list = PrescriptionHelper.GetDataListFromDB();
            Assert.Equal(new[] { first, later }, list.Select(p => p.PrescriptionID));
            PrescriptionInfoModel saved = list[0];
            Assert.Equal("2024-03-01 10:30:00", saved.PrescriptionDatetimeStr);
            Assert.Equal(12.5, saved.TotalPrice);
            Assert.Equal("未收费", saved.PrescriptionState);
            Assert.Equal(doctor.ID, saved.Doctor.ID);
            Assert.Equal(doctor.Name, saved.Doctor.Name);

            saved.Remark = "改过";
            saved.TotalPrice = 30;
            Assert.Equal(first, PrescriptionHelper.InsertOrUpdata_Info(saved));
            saved = PrescriptionHelper.GetDataListFromDB().Single(p => p.PrescriptionID == first);
            Assert.Equal("改过", saved.Remark);
            Assert.Equal(30, saved.TotalPrice);

            Assert.True(PrescriptionHelper.DeleteDataFromDB_Info(saved));
            Assert.Equal(new[] { later }, PrescriptionHelper.GetDataListFromDB().Select(p => p.PrescriptionID));
        }

        [Fact]
        public void AnotherClinicCannotChangeThePrescription()
        {
            SignInWithPatient(7);
            PrescriptionInfoModel mine = Header("", 5, "2024-03-01 10:30:00");
            mine.PrescriptionID = PrescriptionHelper.InsertOrUpdata_Info(mine);
            SignInWithPatient(7);
            Assert.Empty(PrescriptionHelper.GetDataListFromDB());
            Assert.Equal(0, PrescriptionHelper.InsertOrUpdata_Info(mine));
        }
    }
}
