/*
 * Integration tests for billing: they sign in to a fresh clinic, select a new patient, and drive
 * the charge, deduction and deposit helpers against the shared test server. Most tests follow the
 * same path. SelectNewPatient gives a clean patient, Deposit tops up or returns deposit money, and
 * NewCharge saves a charge the way the add-charge screen does, carrying the last debt forward and
 * spending part of the deposit. The assertions then read the charge list, the last debt and the
 * deposit balance back. Because the debt and balance come from the database, the order of saves
 * inside a test matters.
 */
using System.Linq;
using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.ViewModels;
using Xunit;

namespace OralSystem.Tests
{
    /// <summary>
    /// xUnit runs tests that share the "Server" collection one after another, so these tests never
    /// overlap with the other server-backed classes.
    /// </summary>
    [Collection("Server")]
    public class ChargeTests
    {
        /// <summary>
        /// Shared across every test in the class and only ever incremented, so each test gets a
        /// patient number that no earlier test in the run has used, starting at 101.
        /// </summary>
        private static int patients = 100;

        /// <summary>
        /// A fresh clinic with a patient selected, as the patient page leaves it.
        /// </summary>
        private static double SelectNewPatient()
        {
            // Signing in again first keeps each test's charges and deposits apart, since another
            // clinic sees none of them.
            Clinic.SignInNew();
            double id = ++patients;
            Clinic.SelectPatient(id, "王五");
            return id;
        }

        /// <summary>
        /// The charge AddChargeInfoVM builds and saves: cost, last debt, deduction and payment.
        /// </summary>
        private static ChargeModel NewCharge(double cost, double deduction, double pay)
        {
            ChargeModel model = new ChargeModel
            {
                PatientEncode = PatientHelper.GetCurrentPatientID_double(),
                Cashier = EmployeeHelper.CurrentEmployee,
                Doctor = EmployeeHelper.CurrentEmployee,
                ChargeTimeStr = DateTimeHelper.GetNowInString(),
                ThisCost = cost,
                FinallyOwe_Last = ChargeHelper.GetLastOweFromDB(),
                UsePrecharge = new PreChargeModel { Operation = "扣款" },
                ChargeState = "正常收费"
            };
            model.UsePrecharge.Expense = deduction;
            // A deduction row is written only when some deposit is spent; its returned id is
            // stored on the charge so a void can delete it later.
            if (deduction > 0)
            {
                model.UsePrecharge.Registrant = model.Cashier;
                model.UsePrecharge.PreChargeID = PreChargeHelper.Insert(model.UsePrecharge);
            }
            // TotalPay is set before Insert so the saved row carries the debt that follows from
            // it, for example 170 due minus 150 paid leaves 20.
            model.TotalPay = pay;
            model.ChargeID = ChargeHelper.Insert(model);
            Assert.True(model.ChargeID > 0);
            return model;
        }

        /// <summary>
        /// Writes one deposit ledger row; TempPay is the amount the helper turns into income for a
        /// top-up or into expense for a return, as the ledger test reads back.
        /// </summary>
        private static void Deposit(string operation, double amount, double given = 0)
        {
            PreChargeModel model = new PreChargeModel { Operation = operation, Given = given, Registrant = EmployeeHelper.CurrentEmployee };
            model.TempPay = amount;
            Assert.True(PreChargeHelper.InsertOrUpdate(model));
        }

        [Fact]
        public void ChargeWithLinesAndDeductionLeavesDebtAndBalance()
        {
            SelectNewPatient();
            Deposit("充值", 100);
            Assert.Equal(100, PreChargeHelper.GetFinallyBalance());

            ChargeModel charge = NewCharge(200, 30, 150);
            // Worked through: 200 cost plus 0 earlier debt minus the 30 deduction gives 170 due,
            // and paying 150 of it leaves 20 owed.
            Assert.Equal(170, charge.FinallyShouldPay);
            Assert.Equal(20, charge.FinallyOwe);
            // Each tuple is name, unit price and count; TotalPrice is price times count, so the
            // second line is 60 × 2 = 120.
            foreach (var line in new[] { ("洗牙", 80.0, 1), ("补牙", 60.0, 2) })
            {
                Assert.True(ChargeHelper.Insert_detatil(new ChargeDetailModel
                {
                    ChargeID = charge.ChargeID, ChargeState = "正常收费", Name = line.Item1, Price = line.Item2, Count = line.Item3, TotalPrice = line.Item2 * line.Item3
                }));
            }

            Assert.Equal(20, ChargeHelper.GetLastOweFromDB());
            // The 30 deduction is taken from the 100 deposit, leaving 70.
            Assert.Equal(70, PreChargeHelper.GetFinallyBalance());
            var lines = ChargeHelper.GetDataListFromDB_detail(charge.ChargeID);
            // Detail lines come back in the order they were inserted.
            Assert.Equal(new[] { "洗牙", "补牙" }, lines.Select(l => l.Name));
            Assert.Equal(2, lines[1].Count);
            Assert.Equal(120, lines[1].TotalPrice);

            // A charge with nothing new to pay still picks up the 20 owed as FinallyOwe_Last, and
            // paying exactly 20 brings the stored debt back to 0.
            ChargeModel next = NewCharge(0, 0, 20);
            Assert.Equal(20, next.FinallyOwe_Last);
            Assert.Equal(0, next.FinallyOwe);
            Assert.Equal(0, ChargeHelper.GetLastOweFromDB());
        }

        /// <summary>
        /// The lines AddChargeInfoVM lists: the patient's unpaid disposal rows and prescription lines.
        /// </summary>
        private static ChargeDetailModel[] UnpaidLines()
        {
            // Disposal rows come first and prescription lines after them. Each line keeps the id
            // of its source row, which the caller uses to mark that row as charged; a prescription
            // line leaves RelationID_disposal at 0.
            return DisposalRecordHelper.GetDataListFromDB().Where(p => p.ChargeState == "未收费")
                .Select(d => new ChargeDetailModel { RelationID_disposal = d.DisposalNum, Name = d.DisposalName, Price = d.DisposalPrice, Count = d.DisposalCount, TotalPrice = d.DisposalTotalPrice })
                .Concat(PrescriptionHelper.GetDataListFromDB_Detail().Where(p => p.PrescriptionState == "未收费")
                .Select(m => new ChargeDetailModel { RelationID_prescription = m.PrescriptionID, Name = m.Medicine.MedicineName, Price = m.Medicine.DefaultSalePrice, Count = m.MedicineCount, TotalPrice = m.TotalPrice }))
                .ToArray();
        }

        [Fact]
        public void NewChargeTakesTheUnpaidDisposalsAndMedicinesAndMarksThemCharged()
        {
            // This test signs in through PrescriptionTests and uses the shared counter directly,
            // so it still gets a patient of its own.
            double patient = ++patients;
            PrescriptionTests.SignInWithPatient(patient);
            Assert.True(DisposalRecordHelper.InsertOrUpdate(new DisposalRecordModel
            {
                PatientEncode = patient, DisposalDateTimeStr = "2024-03-05 09:30:00", DisposalName = "补牙", DisposalPrice = 100, DisposalCount = 2, Doctor = EmployeeHelper.CurrentEmployee, TreatTime = "初诊"
            }));
            // The medicine is configured through the goods settings, and the Single() call below
            // expects it to be the only medicine in this fresh clinic.
            Assert.True(GoodsConfigHelper.InsertOrUpdate_config(new GoodsConfigModel { ModelType = "处方药品类", ModelName = "布洛芬", ModelPrice = 8, ModelUnit = "盒" }));
            double prescription = PrescriptionHelper.InsertOrUpdata_Info(new PrescriptionInfoModel { Doctor = EmployeeHelper.CurrentEmployee, TotalPrice = 24, PrescriptionDatetimeStr = "2024-03-05 10:00:00" });
            Assert.True(PrescriptionHelper.InsertDataToDB_Detail(new PrescriptionDetailModel { PrescriptionID = prescription, Medicine = MedicineHelper.GetDataListFromDB().Single(), MedicineCount = 3 }));

            ChargeDetailModel[] lines = UnpaidLines();
            // The disposal line is 100 × 2 = 200, and the medicine line is 3 boxes at 8 each,
            // which is 24.
            Assert.Equal(new[] { "补牙:2:200", "布洛芬:3:24" }, lines.Select(l => l.Name + ":" + l.Count + ":" + l.TotalPrice));
            // The cost is the sum of the lines, 224; paying 200 of it leaves the 24 checked at the
            // end.
            ChargeModel charge = NewCharge(lines.Sum(l => l.TotalPrice), 0, 200);
            foreach (ChargeDetailModel line in lines)
            {
                line.ChargeID = charge.ChargeID;
                line.ChargeState = "正常收费";
                Assert.True(ChargeHelper.Insert_detatil(line));
                // A positive disposal relation id means the line came from a disposal row;
                // otherwise the line is a prescription line and its prescription is switched to
                // "正常收费".
                Assert.True(line.RelationID_disposal > 0 ? DisposalRecordHelper.UpdateChargeState(line.RelationID_disposal)
                    : PrescriptionHelper.ChangeChargeState_Info(line.RelationID_prescription.ToString(), "正常收费"));
            }

            // Once every source row is marked, nothing is listed as unpaid any more, yet the
            // disposal record itself still exists.
            Assert.Empty(UnpaidLines());
            Assert.Equal("补牙", DisposalRecordHelper.GetDataListFromDB().Single().DisposalName);
            Assert.Equal(2, ChargeHelper.GetDataListFromDB_detail(charge.ChargeID).Count);
            Assert.Equal(24, ChargeHelper.GetLastOweFromDB());
        }

        [Fact]
        public void ChargeRootListsThePatientsChargesInTimeOrderWithTotals()
        {
            SelectNewPatient();
            NewCharge(100, 0, 80);
            // Charge 50 pays 70, which clears the 20 owed by the first charge. It is then moved to
            // an earlier date and resaved, to check that the list sorts by time and not by
            // insertion.
            ChargeModel earlier = NewCharge(50, 0, 70);
            earlier.ChargeTimeStr = "2024-01-05 10:00:00";
            Assert.True(ChargeHelper.InsertOrUpdate(earlier));
            // While the patient number is bumped, the 999 charge is saved under a different
            // patient. The number is restored before the view model loads, so that charge must not
            // appear.
            PatientHelper.CurrentPatient.BaseInfo.PatientNum++;
            NewCharge(999, 0, 999);
            PatientHelper.CurrentPatient.BaseInfo.PatientNum--;

            ChargeRootVM vm = new ChargeRootVM();
            Assert.Equal(new[] { 50.0, 100.0 }, vm.ChargeModelList.Select(c => c.ThisCost));
            Assert.Equal("2024-01-05 10:00:00", vm.ChargeModelList[0].ChargeTimeStr);
            // TotalCost is 100 + 50 and TotalRealMoney is the two payments, 80 + 70; both come to
            // 150.
            Assert.Equal(150, vm.TotalCost);
            Assert.Equal(150, vm.TotalRealMoney);
            // The later-listed charge is the first one saved: 100 cost, 80 paid, 20 owed.
            Assert.Equal(20, vm.ChargeModelList[1].FinallyOwe);
            Assert.Equal(EmployeeHelper.CurrentEmployee.Name, vm.ChargeModelList[1].Cashier.Name);
        }

        [Fact]
        public void EditedChargeIsSavedWithItsDeduction()
        {
            SelectNewPatient();
            Deposit("充值", 100);
            NewCharge(200, 30, 150);
            // The edit starts from the one saved charge and checks that its deduction of 30 was
            // read back with it.
            ChargeModel edit = (ChargeModel)ReflectHelper.Copy(ChargeHelper.GetDataListFromDB().Single());
            Assert.Equal(30, edit.UsePrecharge.Expense);

            edit.UsePrecharge.Expense = 50;
            edit.TotalPay = 150;
            edit.Remark = "改";
            // The deduction row is saved before the charge that refers to it.
            Assert.True(PreChargeHelper.InsertOrUpdate(edit.UsePrecharge));
            Assert.True(ChargeHelper.InsertOrUpdate(edit));

            ChargeModel saved = ChargeHelper.GetDataListFromDB().Single();
            // With the deduction raised to 50, 200 − 50 = 150 is due, and 150 is paid, so nothing
            // is owed. The deposit drops from 100 to 50.
            Assert.Equal(new[] { 150.0, 0, 50 }, new[] { saved.FinallyShouldPay, saved.FinallyOwe, saved.UsePrecharge.Expense });
            Assert.Equal("改", saved.Remark);
            Assert.Equal(50, PreChargeHelper.GetFinallyBalance());
            Assert.Equal(0, ChargeHelper.GetLastOweFromDB());
        }

        [Fact]
        public void VoidedChargeLeavesTheListTheDebtAndItsDeduction()
        {
            SelectNewPatient();
            Deposit("充值", 100);
            NewCharge(100, 0, 60);
            // The last debt of 40 carries in: 200 + 40 − 30 − 100 = 110 owed.
            ChargeModel charge = NewCharge(200, 30, 100);
            ChargeHelper.Insert_detatil(new ChargeDetailModel { ChargeID = charge.ChargeID, ChargeState = "正常收费", Name = "拔牙", Price = 200, Count = 1, TotalPrice = 200 });
            Assert.Equal(110, ChargeHelper.GetLastOweFromDB());

            // Voiding removes the deduction row first and then deletes the charge with a reason.
            // After that only the first charge is listed, the debt falls back to its 40, and the
            // full 100 is back in the deposit.
            Assert.True(PreChargeHelper.Delete(charge.UsePrecharge.PreChargeID));
            charge.DeleteReason = "收错";
            Assert.True(ChargeHelper.DeleteDataFromDB(charge));

            Assert.Single(ChargeHelper.GetDataListFromDB());
            Assert.Equal(40, ChargeHelper.GetLastOweFromDB());
            Assert.Equal(100, PreChargeHelper.GetFinallyBalance());
            Assert.Empty(ChargeHelper.GetDataListFromDB_detail_bYpatientID(PatientHelper.GetCurrentPatientID_string()));
        }

        [Fact]
        public void RefundIsListedNegativeAndKeepsTheDebt()
        {
            SelectNewPatient();
            NewCharge(100, 0, 70);
            // A refund is a charge row in state "退费" with a negative payment and no cost, so the
            // expected debt stays at the 30 left by the first charge (100 − 70).
            ChargeModel refund = new ChargeModel
            {
                PatientEncode = PatientHelper.GetCurrentPatientID_double(),
                Cashier = EmployeeHelper.CurrentEmployee,
                Doctor = EmployeeHelper.CurrentEmployee,
                ChargeTimeStr = DateTimeHelper.GetNowInString(),
                ChargeState = "退费",
                TotalPay = -50
            };
            Assert.True(ChargeHelper.Insert(refund) > 0);

            var list = ChargeHelper.GetDataListFromDB();
            Assert.Equal(new[] { 70.0, -50 }, list.Select(c => c.TotalPay));
            Assert.Equal("退费", list[1].ChargeState);
            Assert.Equal(30, ChargeHelper.GetLastOweFromDB());
        }

        [Fact]
        public void DepositLedgerKeepsTopUpsReturnsAndDeletions()
        {
            SelectNewPatient();
            // Given 10 goes with the 100 top-up, and the expected balance of 80 is 100 + 10 − 30
            // returned.
            Deposit("充值", 100, 10);
            Deposit("退还", 30);
            var ledger = PreChargeHelper.GetDataListFromDB();
            Assert.Equal(new[] { "充值", "退还" }, ledger.Select(p => p.Operation));
            Assert.Equal(new[] { 100.0, 0 }, ledger.Select(p => p.Income));
            Assert.Equal(30, ledger[1].Expense);
            Assert.Equal(EmployeeHelper.CurrentEmployee.Name, ledger[0].Registrant.Name);
            Assert.Equal(80, PreChargeHelper.GetFinallyBalance());

            // Editing the return from 30 to 20 updates the same row, and the balance becomes 110 −
            // 20 = 90.
            ledger[1].Expense = 20;
            Assert.True(PreChargeHelper.InsertOrUpdate(ledger[1]));
            Assert.Equal(90, PreChargeHelper.GetFinallyBalance());
            // With the top-up deleted and the return row still present, the test expects the
            // balance to read 0 and one ledger row to remain.
            Assert.True(PreChargeHelper.Delete(ledger[0].PreChargeID));
            Assert.Equal(0, PreChargeHelper.GetFinallyBalance());
            Assert.Single(PreChargeHelper.GetDataListFromDB());
        }

        [Fact]
        public void AnotherClinicSeesAndDeletesNoneOfTheCharges()
        {
            double patient = SelectNewPatient();
            Deposit("充值", 100);
            NewCharge(100, 0, 60);
            double deposit = PreChargeHelper.GetDataListFromDB().Single().PreChargeID;

            // The second sign-in keeps the same current patient number but belongs to another
            // clinic, so neither the charges nor the deposit are visible there, and deleting that
            // deposit by its id returns false.
            Clinic.SignInNew();
            Assert.Equal(patient, PatientHelper.GetCurrentPatientID_double());
            Assert.Empty(ChargeHelper.GetDataListFromDB());
            Assert.Empty(PreChargeHelper.GetDataListFromDB());
            Assert.Equal(0, ChargeHelper.GetLastOweFromDB());
            Assert.False(PreChargeHelper.Delete(deposit));
        }

        [Fact]
        public void ChargeModelWorksOutDiscountDeductionDebtAndChange()
        {
            ChargeModel model = new ChargeModel { ThisCost = 200, UsePrecharge = new PreChargeModel() };
            model.Discount = 85;
            // An 85 discount takes 15% off 200, so Privilege is 30.
            Assert.Equal(30, model.Privilege);
            model.FinallyOwe_Last = 50;
            // The discounted 170 plus the 50 debt carried in gives 220.
            Assert.Equal(220, model.FinallyCost);
            model.UseSocialSecurity = 20;
            model.UsePrecharge.Expense = 40;
            // Social security 20 and a deposit deduction of 40 both come off the 220, leaving 160
            // due.
            Assert.Equal(160, model.FinallyShouldPay);

            model.TotalPay = 100;
            // Paying 100 of the 160 leaves 60 owed and no change; paying 200 leaves nothing owed
            // and 40 change.
            Assert.Equal(new[] { 60.0, 0 }, new[] { model.FinallyOwe, model.KeepChange });
            model.TotalPay = 200;
            Assert.Equal(new[] { 0.0, 40 }, new[] { model.FinallyOwe, model.KeepChange });

            // Back at 100, or with nothing to charge, no reduction stays; deductions above the
            // amount due leave no debt.
            model.TotalPay = 0;
            model.Discount = 100;
            // With no discount and nothing paid, 200 + 50 = 250, and minus the 20 and 40 leaves
            // 190 owed.
            Assert.Equal(new[] { 0.0, 250, 190 }, new[] { model.Privilege, model.FinallyCost, model.FinallyOwe });
            model.Discount = 85;
            model.ThisCost = 0;
            // With no cost the 50 debt alone is 50, the deductions push the amount due to −10, and
            // the test expects FinallyOwe to stay at 0 rather than going negative.
            Assert.Equal(new[] { 0.0, 50, -10, 0 }, new[] { model.Privilege, model.FinallyCost, model.FinallyShouldPay, model.FinallyOwe });
        }

        [Fact]
        public void ChargeTypesAreAddedAndRenamedBesideThePlaceholderAndTakeTheirItemsAlong()
        {
            Clinic.SignInNew();
            Assert.True(ChargeConfigHelper.UpdateOrInsert_type(new ChargeTypeConfigModel { TypeName = "检查费" }));
            var types = ChargeConfigHelper.GetDataListFromDB_type();
            // A newly added type is listed before the "默认类型" placeholder, and it receives a
            // positive id on save.
            Assert.Equal(new[] { "检查费", "默认类型" }, types.Select(t => t.TypeName));
            Assert.True(types[0].TypeID > 0);
            Assert.True(DisposalConfigHelper.UpdateOrInsert_config(new DisposalConfigModel { DisposalName = "拍片", ChargeType = "检查费" }));

            types[0].TypeName = "材料费";
            Assert.True(ChargeConfigHelper.UpdateOrInsert_type(types[0]));
            // Renaming the type also changes the charge type stored on the disposal item that used
            // it.
            Assert.Equal(new[] { "材料费", "默认类型" }, ChargeConfigHelper.GetDataListFromDB_type().Select(t => t.TypeName));
            Assert.Equal("材料费", DisposalConfigHelper.GetDataListFromDB_config().Single().ChargeType);
        }
    }
}
