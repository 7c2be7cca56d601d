/*
 * Checks prescription headers and their medicine lines, each test on a fresh clinic.
 * SignInWithPatient and SelectPatient set the static current patient and visit; the listing test
 * shows headers are listed only for the patient selected last. Medicines() seeds goods through
 * GoodsConfigHelper and reads them back through MedicineHelper, and the line tests then save,
 * list, charge and replace lines by prescription ID, with AddLine asserting each insert.
 */
using System;
using System.Collections.Generic;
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
            // Signs in first so the new clinic's director is the current employee used as the
            // visit doctor.
            Clinic.SignInNew();
            SelectPatient(patientNum);
            return EmployeeHelper.CurrentEmployee;
        }

        internal static void SelectPatient(double patientNum)
        {
            // The patient carries only its number; the same object becomes CurrentPatient and the
            // visit's patient.
            PatientModel patient = new PatientModel { BaseInfo = new PatientBaseInfoModel { PatientNum = patientNum } };
            PatientHelper.CurrentPatient = patient;
            PatientHelper.CurrentTreatInfo = new TreatmentInfoModel { Patient = patient, Doctor = EmployeeHelper.CurrentEmployee };
        }

        private static PrescriptionInfoModel Header(string remark, double total, string time)
        {
            // The time goes in as "yyyy-MM-dd HH:mm:ss" text and the listing test reads it back
            // unchanged.
            return new PrescriptionInfoModel { Doctor = EmployeeHelper.CurrentEmployee, Remark = remark, TotalPrice = total, PrescriptionDatetimeStr = time };
        }

        [Fact]
        public void PrescriptionsOfThePatientAreAddedEditedAndDeleted()
        {
            EmployeeModel doctor = SignInWithPatient(7);
            // Saved out of time order; each new header returns a new positive ID, and the two
            // differ.
            double later = PrescriptionHelper.InsertOrUpdata_Info(Header("后开", 20, "2024-03-02 09:00:00"));
            double first = PrescriptionHelper.InsertOrUpdata_Info(Header("先开", 12.5, "2024-03-01 10:30:00"));
            Assert.True(first > 0 && later > 0 && first != later);
            // A header under patient 8, which must not show in patient 7's list.
            SelectPatient(8);
            PrescriptionHelper.InsertOrUpdata_Info(Header("别人的", 1, "2024-03-01 08:00:00"));
            SelectPatient(7);

            var list = PrescriptionHelper.GetDataListFromDB();
            // The earlier-timed header comes first although it was saved second.
            Assert.Equal(new[] { first, later }, list.Select(p => p.PrescriptionID));
            PrescriptionInfoModel saved = list[0];
            Assert.Equal("2024-03-01 10:30:00", saved.PrescriptionDatetimeStr);
            Assert.Equal(12.5, saved.TotalPrice);
            // A new header starts as unpaid and keeps the doctor's ID and name.
            Assert.Equal("未收费", saved.PrescriptionState);
            Assert.Equal(doctor.ID, saved.Doctor.ID);
            Assert.Equal(doctor.Name, saved.Doctor.Name);

            saved.Remark = "改过";
            saved.TotalPrice = 30;
            // Saving a header that already has an ID updates it and returns that same ID.
            Assert.Equal(first, PrescriptionHelper.InsertOrUpdata_Info(saved));
            saved = PrescriptionHelper.GetDataListFromDB().Single(p => p.PrescriptionID == first);
            Assert.Equal("改过", saved.Remark);
            Assert.Equal(30, saved.TotalPrice);

            // After deletion only the other header of patient 7 remains.
            Assert.True(PrescriptionHelper.DeleteDataFromDB_Info(saved));
            Assert.Equal(new[] { later }, PrescriptionHelper.GetDataListFromDB().Select(p => p.PrescriptionID));
        }

        /// <summary>
        /// Two medicines (goods of type 处方药品类) and a goods of another type; answers the medicine list.
        /// </summary>
        private static List<MedicineModel> Medicines()
        {
            // Two goods of the medicine type with the consumable between them, so the medicine
            // list shows the type filter as well as the order.
            foreach (var goods in new[] { Tuple.Create("处方药品类", "阿莫西林", 12.5), Tuple.Create("耗材", "纱布", 3.0), Tuple.Create("处方药品类", "布洛芬", 8.0) })
            {
                Assert.True(GoodsConfigHelper.InsertOrUpdate_config(new GoodsConfigModel
                {
                    ModelType = goods.Item1, ModelName = goods.Item2, ModelPrice = goods.Item3, ModelUnit = "盒", Specifications = "10片", DirectionForUse = "口服", Remark = "饭后"
                }));
            }
            // Only the two medicine-type goods come back, in the order saved, with the goods price
            // as DefaultSalePrice.
            return MedicineHelper.GetDataListFromDB();
        }

        private static void AddLine(double prescriptionId, MedicineModel medicine, int count, string remark = "")
        {
            Assert.True(PrescriptionHelper.InsertDataToDB_Detail(new PrescriptionDetailModel { PrescriptionID = prescriptionId, Medicine = medicine, MedicineCount = count, Remark = remark }));
        }

        [Fact]
        public void LinesAreSavedWithTheirMedicineAndReplacedOnEdit()
        {
            SignInWithPatient(5);
            List<MedicineModel> medicines = Medicines();
            Assert.Equal(new[] { "阿莫西林", "布洛芬" }, medicines.Select(m => m.MedicineName));
            Assert.Equal(12.5, medicines[0].DefaultSalePrice);
            double id = PrescriptionHelper.InsertOrUpdata_Info(Header("", 33, "2024-03-01 10:30:00"));
            AddLine(id, medicines[0], 2, "睡前");
            AddLine(id, medicines[1], 1);
            double other = PrescriptionHelper.InsertOrUpdata_Info(Header("", 8, "2024-03-02 10:30:00"));
            AddLine(other, medicines[1], 1);

            // Lines are listed for one prescription ID, in the order added.
            var lines = PrescriptionHelper.GetDataListFromDB_Detail(id.ToString());
            Assert.Equal(new[] { "阿莫西林", "布洛芬" }, lines.Select(l => l.Medicine.MedicineName));
            PrescriptionDetailModel line = lines[0];
            // The line total is count times sale price, 2 × 12.5 = 25.0, and a new line is unpaid.
            Assert.Equal(new object[] { id, 2, 25.0, "未收费" }, new object[] { line.PrescriptionID, line.MedicineCount, line.TotalPrice, line.PrescriptionState });
            Assert.Equal(new[] { medicines[0].MedicineEncode, "盒", "10片", "口服", "睡前" },
                new[] { line.Medicine.MedicineEncode, line.Medicine.Unit, line.Medicine.Specifications, line.Medicine.DirectionForUse, line.Remark });
            // Without an ID all lines come back, including the one on the other prescription: 3.
            Assert.Equal(3, PrescriptionHelper.GetDataListFromDB_Detail().Count);

            PrescriptionInfoModel header = PrescriptionHelper.GetDataListFromDB().Single(p => p.PrescriptionID == id);
            // Deleting a header's lines and adding new ones is how a line list is replaced; only
            // the new line remains.
            Assert.True(PrescriptionHelper.DeleteDataFromDB_detail(header));
            AddLine(id, medicines[1], 4);
            Assert.Equal(new[] { "布洛芬:4" }, PrescriptionHelper.GetDataListFromDB_Detail(id.ToString()).Select(l => l.Medicine.MedicineName + ":" + l.MedicineCount));
        }

        [Fact]
        public void ChargingThePrescriptionChargesItsLines()
        {
            SignInWithPatient(5);
            List<MedicineModel> medicines = Medicines();
            double id = PrescriptionHelper.InsertOrUpdata_Info(Header("", 25, "2024-03-01 10:30:00"));
            AddLine(id, medicines[0], 2);
            double open = PrescriptionHelper.InsertOrUpdata_Info(Header("", 8, "2024-03-02 10:30:00"));
            AddLine(open, medicines[1], 1);

            // Charging a header sets its own state and that of its line, while the other
            // prescription's line stays unpaid.
            Assert.True(PrescriptionHelper.ChangeChargeState_Info(id.ToString(), "正常收费"));
            Assert.Equal(new[] { "正常收费", "未收费" }, PrescriptionHelper.GetDataListFromDB_Detail().Select(l => l.PrescriptionState));
            PrescriptionInfoModel header = PrescriptionHelper.GetDataListFromDB().Single(p => p.PrescriptionID == id);
            Assert.Equal("正常收费", header.PrescriptionState);

            // an edit saves the header again and re-inserts the lines: they stay charged
            Assert.Equal(id, PrescriptionHelper.InsertOrUpdata_Info(header));
            Assert.True(PrescriptionHelper.DeleteDataFromDB_detail(header));
            AddLine(id, medicines[0], 3);
            // The line added after the delete takes the header's charged state rather than the
            // unpaid default.
            Assert.Equal("正常收费", PrescriptionHelper.GetDataListFromDB_Detail(id.ToString()).Single().PrescriptionState);
        }

        [Fact]
        public void AnotherClinicCannotChangeThePrescription()
        {
            SignInWithPatient(7);
            PrescriptionInfoModel mine = Header("", 5, "2024-03-01 10:30:00");
            mine.PrescriptionID = PrescriptionHelper.InsertOrUpdata_Info(mine);
            // A second SignInNew creates another clinic; patient 7 there has no prescriptions.
            SignInWithPatient(7);
            Assert.Empty(PrescriptionHelper.GetDataListFromDB());
            // Saving the first clinic's header from the second clinic returns 0 instead of its ID.
            Assert.Equal(0, PrescriptionHelper.InsertOrUpdata_Info(mine));
        }
    }
}
