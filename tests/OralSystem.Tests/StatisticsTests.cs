/*
 * Checks the statistics helpers (ChargeHelper, PreChargeHelper, CommonQueryHelper, ChartHelper) on
 * data saved through the same helpers the charge and deposit screens use. Each test signs in a new
 * clinic, registers patients with NewPatient, saves charges with Charge (the signed-in director as
 * cashier), detail lines with Line and voids with Void, or deposits with Deposit, then queries a
 * range built from March1. Charges are placed just before, inside and just after a range so the
 * assertions pin down which day boundaries are included, and each expected total is worked from
 * the amounts saved.
 */
using System;
using System.Collections;
using System.Linq;
using OralSystem.Helpers;
using OralSystem.Models;
using Xunit;

namespace OralSystem.Tests
{
    /// <summary>
    /// The statistics tab's lists and sums over charges, deposits, expenses and patients. Its view
    /// models cannot load here (WPF bases), nor can ReconciliationHelper, ClinicOperationHelper,
    /// EmployeePerformanceHelper and ExpendHelper's queries (they name MessageBox).
    /// </summary>
    [Collection("Server")]
    public class StatisticsTests
    {
        /// <summary>
        /// Ranges are passed as March1 to March1.AddDays(n); the tests show the end day is included
        /// whole, up to its last minute.
        /// </summary>
        private static readonly DateTime March1 = new DateTime(2026, 3, 1);

        /// <summary>
        /// A clinic whose director (张医生) has a second doctor, 李医生; answers him.
        /// </summary>
        private static EmployeeModel NewClinicWithTwoDoctors()
        {
            Clinic.SignInNew();
            Assert.True(EmployeeHelper.InsertOrUpdate(new EmployeeModel { Name = "李医生", RoleName = "医生" }));
            // The director made at registration is also in the doctor list, so 李医生 is picked by
            // name.
            return EmployeeHelper.GetDoctorList(false).Single(e => e.Name == "李医生");
        }

        /// <summary>
        /// Registers a patient as the patient page does (PatientHelper.InsertPatientToDB names
        /// MessageBox, so its request is posted here) and answers its number.
        /// </summary>
        private static double NewPatient(string name, string phone, string source, string registered)
        {
            Hashtable form = new Hashtable
            {
                { "Token", RequestHelper.Token }, { "患者编号", "0" }, { "患者姓名", name }, { "手机号码", phone }, { "患者来源", source },
                { "年龄", "30" }, { "性别", "女" }, { "登记时间", registered }
            };
            // 患者编号 0 makes a new patient; "b" is its number.
            Hashtable reply = RequestHelper.StringToHashtable(so.ReqAndResHelper.Request(form, "Patient/InsertOrUpdate2"));
            Assert.Equal("1", reply["a"].ToString());
            return Convert.ToDouble(reply["b"].ToString());
        }

        /// <summary>
        /// Saves a charge as AddChargeInfoVM (or OwnReturnChargeVM for 退费) does.
        /// </summary>
        private static ChargeModel Charge(double patient, EmployeeModel doctor, string time, double cost, double pay, string state = "正常收费", string payType = "现金")
        {
            ChargeModel model = new ChargeModel
            {
                PatientEncode = patient, Cashier = EmployeeHelper.CurrentEmployee, Doctor = doctor, ChargeTimeStr = time,
                ThisCost = cost, UsePrecharge = new PreChargeModel { Operation = "扣款" }, ChargeState = state, PayType = payType
            };
            // TotalPay is set after the other fields; the tests read FinallyOwe as cost less
            // payment, 100 and 80 giving 20.
            model.TotalPay = pay;
            // Insert answers the new charge's ID, which Line and Void need; a value above 0 means
            // it was saved.
            model.ChargeID = ChargeHelper.Insert(model);
            Assert.True(model.ChargeID > 0);
            return model;
        }

        private static void Line(ChargeModel charge, string name, double price, int count)
        {
            // TotalPrice is price times count, 80 × 2 = 160 for two 补牙.
            Assert.True(ChargeHelper.Insert_detatil(new ChargeDetailModel { ChargeID = charge.ChargeID, ChargeState = "正常收费", Name = name, Price = price, Count = count, TotalPrice = price * count }));
        }

        private static void Void(ChargeModel charge)
        {
            // A voided charge is not removed: lists still show it with state 作废 and this reason,
            // while sums leave it out.
            charge.DeleteReason = "录错";
            Assert.True(ChargeHelper.DeleteDataFromDB(charge));
        }

        private static void Deposit(double patient, string operation, double amount, double given = 0)
        {
            // PreChargeHelper.InsertOrUpdate takes the patient from PatientHelper.CurrentPatient,
            // so it is set before each deposit.
            PatientHelper.CurrentPatient = new PatientModel { BaseInfo = new PatientBaseInfoModel { PatientNum = patient } };
            PreChargeModel model = new PreChargeModel { Operation = operation, Given = given, ChargeMethod = "现金", Registrant = EmployeeHelper.CurrentEmployee };
            model.TempPay = amount;
            Assert.True(PreChargeHelper.InsertOrUpdate(model));
        }

        [Fact]
        public void ChargeOrdersOfAllPatientsCoverTheWholeEndDayAndFilterByDoctorAndCashier()
        {
            EmployeeModel li = NewClinicWithTwoDoctors();
            EmployeeModel zhang = EmployeeHelper.CurrentEmployee;
            double wang = NewPatient("王五", "13800000001", "朋友介绍", "2026-02-01");
            double zhao = NewPatient("赵六", "13800000002", "网络", "2026-02-01");
            Charge(wang, zhang, "2026-02-28 23:59:00", 10, 10);
            Charge(wang, zhang, "2026-03-01 09:00:00", 100, 80);
            Void(Charge(zhao, li, "2026-03-02 10:00:00", 50, 50));
            Charge(zhao, li, "2026-03-03 23:30:00", 200, 200);
            Charge(zhao, li, "2026-03-04 00:10:00", 30, 30);

            // The range covers the first three days: the charge one minute before it and the one
            // ten minutes into the fourth day are left out, the 23:30 charge of the end day is in,
            // and the voided charge is still listed; rows come in charge time order.
            var all = ChargeHelper.GetDataListFromDB(March1, March1.AddDays(2), null, "全部", "全部", 0, true);
            Assert.Equal(new[] { 100.0, 50, 200 }, all.Select(c => c.ThisCost));
            Assert.Equal(new[] { "王五", "赵六", "赵六" }, all.Select(c => c.PatientModel.BaseInfo.Name));
            // The case number is "ZB" followed by the patient number.
            Assert.Equal("ZB" + zhao, all[2].PatientModel.CaseModel.CaseNumber);
            Assert.Equal("作废", all[1].ChargeState);
            Assert.Equal("录错", all[1].DeleteReason);
            Assert.Equal(20, all[0].FinallyOwe);

            // Filtering by doctor keeps 李医生's voided and kept charges; filtering by cashier 李医生
            // finds nothing, as every cashier is the director.
            Assert.Equal(new[] { 50.0, 200 }, ChargeHelper.GetDataListFromDB(March1, March1.AddDays(2), null, "李医生", "全部", 0, true).Select(c => c.ThisCost));
            Assert.Equal(new[] { 100.0 }, ChargeHelper.GetDataListFromDB(March1, March1.AddDays(2), null, "全部", "全部", 10, true).Select(c => c.ThisCost));
            Assert.Empty(ChargeHelper.GetDataListFromDB(March1, March1.AddDays(2), null, "全部", "李医生", 0, true));
        }

        [Fact]
        public void ItemsPerDoctorSumTheLinesOfChargesNotVoided()
        {
            EmployeeModel li = NewClinicWithTwoDoctors();
            EmployeeModel zhang = EmployeeHelper.CurrentEmployee;
            ChargeModel first = Charge(1, zhang, "2026-03-01 09:00:00", 240, 240);
            Line(first, "洗牙", 80, 1);
            Line(first, "补牙", 80, 2);
            Line(Charge(2, zhang, "2026-03-02 09:00:00", 80, 80), "洗牙", 80, 1);
            Line(Charge(3, li, "2026-03-02 18:00:00", 500, 500), "种植", 500, 1);
            Line(Charge(3, li, "2026-03-03 08:00:00", 500, 500), "种植", 500, 1);
            ChargeModel voided = Charge(4, li, "2026-03-02 10:00:00", 80, 80);
            Line(voided, "洗牙", 80, 1);
            Void(voided);

            // The first two days: 张医生 has 洗牙 once each day (80 + 80 = 160) and 补牙 count 2 (160);
            // 李医生's 种植 at 18:00 on the second day counts, the one on the third day does not, and
            // the voided 洗牙 is left out; "0" means every doctor.
            var items = ChargeHelper.GetListInDetail_GroupByDoctorAndDisposal(March1, March1.AddDays(1), "0");
            Assert.Equal(new[] { "张医生 洗牙 2 160", "张医生 补牙 2 160", "李医生 种植 1 500" },
                items.Select(i => i.DoctorName + " " + i.ChargeType + " " + i.Count + " " + i.TotalPrice));
            // A doctor's ID keeps only his lines, and one more day brings in the second 种植.
            Assert.Equal(new[] { "种植2" }, ChargeHelper.GetListInDetail_GroupByDoctorAndDisposal(March1, March1.AddDays(2), li.ID.ToString()).Select(i => i.ChargeType + i.Count));
        }

        [Fact]
        public void ChargeMethodPageSumsWhatEachDoctorReceivedPerDayAndMethod()
        {
            EmployeeModel li = NewClinicWithTwoDoctors();
            EmployeeModel zhang = EmployeeHelper.CurrentEmployee;
            Charge(1, zhang, "2026-03-01 09:00:00", 100, 60);
            Charge(2, zhang, "2026-03-01 15:00:00", 50, 50);
            Charge(2, zhang, "2026-03-01 16:00:00", 0, -20, "退费");
            Charge(3, zhang, "2026-03-01 17:00:00", 90, 90, payType: "刷卡");
            Charge(3, li, "2026-03-02 10:00:00", 70, 70);
            Void(Charge(3, li, "2026-03-02 11:00:00", 70, 70));

            // Payments are summed per day, doctor and method: 张医生's cash is 60 + 50 − 20 (the 退费)
            // = 90, card 90; 李医生's voided 70 is left out.
            var rows = ChargeHelper.GetListInType_GroupByDoctorAndDate(March1, March1.AddDays(1), null);
            Assert.Equal(new[] { "2026-03-01 张医生 刷卡 90", "2026-03-01 张医生 现金 90", "2026-03-02 李医生 现金 70" },
                rows.Select(t => t.ChargeDate + " " + t.DoctorName + " " + t.ChargeType + " " + t.TotalPrice));
            Assert.Equal(new[] { "2026-03-02" }, ChargeHelper.GetListInType_GroupByDoctorAndDate(March1, March1.AddDays(1), li.ID.ToString()).Select(t => t.ChargeDate));
        }

        [Fact]
        public void DepositLedgerAndBalancesOfAllPatientsCarryTheirNames()
        {
            Clinic.SignInNew();
            double wang = NewPatient("王五", "13800000001", "朋友介绍", "2026-02-01");
            double zhao = NewPatient("赵六", "13900000002", "网络", "2026-02-01");
            Deposit(wang, "充值", 300, 20);
            Deposit(wang, "退还", 50);
            Deposit(zhao, "充值", 100);

            // Deposits are stamped with the current time, so today's range lists all three; a 退还
            // shows an Income of 0.
            var ledger = PreChargeHelper.GetDataListFromDB(DateTime.Today, DateTime.Today, null, true);
            Assert.Equal(new[] { "王五 充值 300", "王五 退还 0", "赵六 充值 100" }, ledger.Select(p => p.PatientModel.BaseInfo.Name + " " + p.Operation + " " + p.Income));
            Assert.Equal("ZB" + zhao, ledger[2].PatientModel.CaseModel.CaseNumber);
            Assert.Empty(PreChargeHelper.GetDataListFromDB(DateTime.Today.AddDays(1), DateTime.Today.AddDays(1), null, true));

            // 王五's balance is 300 charged plus 20 given less 50 returned, 270; an empty search
            // lists every patient with a balance.
            var balances = PreChargeHelper.GetFinallyBalance_All("");
            Assert.Equal(new[] { "ZB" + wang + " 王五 270", "ZB" + zhao + " 赵六 100" },
                balances.Select(b => b.PatientModel.CaseModel.CaseNumber + " " + b.PatientModel.BaseInfo.Name + " " + b.TotalBalance));
            // The search matches a phone prefix or part of a name.
            Assert.Equal(new[] { "赵六" }, PreChargeHelper.GetFinallyBalance_All("1390").Select(b => b.PatientModel.BaseInfo.Name));
            Assert.Equal(new[] { "王五" }, PreChargeHelper.GetFinallyBalance_All("王").Select(b => b.PatientModel.BaseInfo.Name));
        }

        [Fact]
        public void CommonQueryListsEveryPatientWithSpendAndCurrentDebtByRegistrationDay()
        {
            Clinic.SignInNew();
            EmployeeModel zhang = EmployeeHelper.CurrentEmployee;
            double wang = NewPatient("王五", "13800000001", "朋友介绍", "2026-03-01");
            double zhao = NewPatient("赵六", "13800000002", "网络", "2026-03-03");
            NewPatient("孙七", "13800000003", "网络", "2026-03-04");
            ChargeModel first = Charge(wang, zhang, "2026-03-01 09:00:00", 100, 60);
            ChargeModel second = new ChargeModel
            {
                PatientEncode = wang, Cashier = zhang, Doctor = zhang, ChargeTimeStr = "2026-03-02 09:00:00", FinallyOwe_Last = first.FinallyOwe,
                ThisCost = 50, Privilege = 10, UsePrecharge = new PreChargeModel { Operation = "扣款" }, ChargeState = "正常收费"
            };
            second.TotalPay = 70;
            Assert.True(ChargeHelper.Insert(second) > 0);
            Charge(wang, zhang, "2026-03-02 10:00:00", 0, -5, "退费");
            Void(Charge(zhao, zhang, "2026-03-03 09:00:00", 80, 0));

            // 王五 spent 100, then 50 less a privilege of 10, so 140; he owed 40 after the first
            // charge and 40 + 50 − 10 − 70 = 10 after the second. The 退费 and 赵六's voided charge
            // change neither figure, and 孙七, with no charge, is listed with zeros.
            var all = CommonQueryHelper.GetPatientInfoList();
            Assert.Equal(new[] { "王五 140 10", "赵六 0 0", "孙七 0 0" }, all.Select(p => p.PatientInfo.BaseInfo.Name + " " + p.FinallyCost + " " + p.FinallyOwe));
            Assert.Equal("网络", all[1].PatientInfo.BaseInfo.Source);
            Assert.Equal(30, all[0].PatientInfo.BaseInfo.Age);
            Assert.Equal("ZB" + wang, all[0].PatientInfo.CaseModel.CaseNumber);

            // With a range the patients are picked by registration day: 孙七 registered the day
            // after the end day.
            Assert.Equal(new[] { "王五", "赵六" }, CommonQueryHelper.GetPatientInfoList(March1, March1.AddDays(2)).Select(p => p.PatientInfo.BaseInfo.Name));
        }

        [Fact]
        public void ChartHasOnePointPerDayOfTheRangeEndDayIncludedWithZeroForDaysWithoutData()
        {
            var source = new System.Collections.ObjectModel.ObservableCollection<BaseChartDataModel>
            {
                new BaseChartDataModel { DateTime = "2026-02-28", Value = 9 },
                new BaseChartDataModel { DateTime = "2026-03-01", Value = 5 },
                new BaseChartDataModel { DateTime = "2026-03-03", Value = 7 }
            };
            // The pages start at a time of day (now less a month); a picked end date is midnight.
            var chart = ChartHelper.FillChartDataInPeriod(March1.AddHours(10), March1.AddDays(3), source);
            // The point before the start is dropped, the start day counts though the range begins
            // at 10:00, the end day at midnight still gets its point, and days with no data read
            // 0.
            Assert.Equal(new[] { "2026-03-01 5", "2026-03-02 0", "2026-03-03 7", "2026-03-04 0" }, chart.Select(p => p.DateTime + " " + p.Value));
        }
    }
}
