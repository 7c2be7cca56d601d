// Part of the backend stand-in (see Program.cs): charges with their lines, the deposit ledger
// (预交款) and the charge types. Amounts are stored as text and summed in SQL.
using System.Collections.Generic;
using System.Linq;

namespace OralServer
{
    public static class Charge
    {
        public const string Schema = @"
create table if not exists Charge (收费ID integer primary key autoincrement, 隶属诊所 text, 患者ID text, 本次费用 text, 整单折扣 text, 优惠金额 text, 优惠后总金额 text, 扣减社保卡 text, 合计应收 text, 本次实收 text, 找零 text, 本次总欠款 text, 上次总欠款 text, 优惠活动 text, 收款人 text, 收款人ID text, 收款时间 text, 收款方式 text, 医生名称 text, 医生ID text, 收费状态 text, 备注 text, 作废原因 text, 预交款ID text, 扣减预交款 text);
create table if not exists ChargeDetail (ID integer primary key autoincrement, 隶属诊所 text, ChargeID text, ChargeStatus text, Name text, Price text, Count text, TotalPrice text, HospitalID text, PatientID text);
create table if not exists PreCharge (预收费ID integer primary key autoincrement, 隶属诊所 text, 患者ID text, 操作方式 text, 收费方式 text, 开票方式 text, 收入 text, 支出 text, 赠送金额 text, 登记人 text, 登记人ID text, 备注 text, 登记时间 text);
create table if not exists ChargeType (类型ID integer primary key autoincrement, 隶属诊所 text, 类型名称 text);";

        private static readonly string[] ChargeNumbers = { "患者ID", "本次费用", "优惠金额", "优惠后总金额", "扣减社保卡", "合计应收", "本次实收", "找零", "本次总欠款", "上次总欠款", "收款人ID", "医生ID", "预交款ID", "扣减预交款" };
        private static readonly string[] ChargeTexts = { "优惠活动", "收款人", "收款方式", "医生名称", "收费状态", "备注", "作废原因" };
        private static readonly string[] PreChargeNumbers = { "患者ID", "收入", "支出", "赠送金额", "登记人ID" };
        private static readonly string[] PreChargeTexts = { "操作方式", "收费方式", "开票方式", "登记人", "备注" };

        private const string ChargeColumns = "收费ID, 患者ID, 本次费用, 整单折扣, 优惠金额, 优惠后总金额, 扣减社保卡, 合计应收, 本次实收, 找零, 本次总欠款, 上次总欠款, 优惠活动, 收款人, 收款人ID, 收款时间, 收款方式, 医生名称, 医生ID, 收费状态, 备注, 作废原因, 预交款ID, 扣减预交款";
        private const string DetailColumns = "d.ChargeID, d.ChargeStatus, d.Name, d.Price, d.Count, d.TotalPrice";
        private const string PreChargeColumns = "预收费ID, 患者ID, 操作方式, 收费方式, 开票方式, 收入, 支出, 赠送金额, 备注, 登记时间, 登记人, 登记人ID";

        /// <summary>
        /// The charges of the clinic (voided ones left out), filtered by patient, 收款时间 range
        /// (end exclusive), doctor and cashier names and a least debt; oldest first.
        /// </summary>
        [Action("Charge/GetInfosDT2")]
        public static object GetCharges(Req r)
        {
            string sql = "select " + ChargeColumns + " from Charge where 隶属诊所 = ? and 收费状态 <> '作废'";
            List<object> args = new List<object> { r.Clinic };
            Filter(r, "患者ID", "患者ID = ?", ref sql, args);
            Filter(r, "起始日期", "收款时间 >= ?", ref sql, args);
            Filter(r, "终止日期", "收款时间 < ?", ref sql, args);
            Filter(r, "医生名称", "医生名称 = ?", ref sql, args);
            Filter(r, "收款人", "收款人 = ?", ref sql, args);
            if (r.Has("本次总欠款") && Number(r["本次总欠款"]) != 0)
            {
                sql += " and cast(本次总欠款 as real) >= ?";
                args.Add(Number(r["本次总欠款"]));
            }
            return Reply.Table(r.Db.Query(sql + " order by 收款时间, 收费ID", args.ToArray()));
        }

        [Action("Charge/Insert")]
        public static object InsertCharge(Req r)
        {
            return r.Db.Insert("Charge", ChargeValues(r)).ToString();
        }

        /// <summary>
        /// Updates the charge of 收费ID with every posted column but its patient (a charge read
        /// back carries no 患者ID, so the edit posts 0); 收费ID 0 inserts a new one.
        /// </summary>
        [Action("Charge/InsertOrUpdate")]
        public static object InsertOrUpdateCharge(Req r)
        {
            if (Number(r["收费ID"]) == 0)
            {
                return InsertCharge(r);
            }
            Dictionary<string, object> values = ChargeValues(r).Where(v => r[v.Key] != null && v.Key != "患者ID").ToDictionary(v => v.Key, v => v.Value);
            int rows = r.Db.Update("Charge", values, "收费ID = ? and 隶属诊所 = ?", r["收费ID"], r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("收费记录不存在");
        }

        /// <summary>
        /// Voids a charge: it keeps its row with 收费状态 作废 and the reason.
        /// </summary>
        [Action("Charge/Delete")]
        public static object DeleteCharge(Req r)
        {
            int rows = r.Db.Exec("update Charge set 收费状态 = '作废', 作废原因 = ? where 收费ID = ? and 隶属诊所 = ?", r["作废原因"] ?? string.Empty, r["收费ID"], r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("收费记录不存在");
        }

        /// <summary>
        /// The patient's debt: 本次总欠款 of the latest charge that carries it (refunds and voided
        /// charges do not), 0 when there is none.
        /// </summary>
        [Action("Charge/GetFinallyBalance")]
        public static object GetLastOwe(Req r)
        {
            object owe = r.Db.Scalar("select cast(本次总欠款 as real) from Charge where 隶属诊所 = ? and 患者ID = ? and 收费状态 in ('正常收费', '收欠款') order by 收款时间 desc, 收费ID desc limit 1",
                r.Clinic, Text(r["患者ID"]));
            return Reply.Cell(owe ?? 0.0);
        }

        [Action("Charge/Insert_detail")]
        public static object InsertDetail(Req r)
        {
            r.Db.Insert("ChargeDetail", new Dictionary<string, object>
            {
                { "隶属诊所", r.Clinic }, { "ChargeID", Text(r["ChargeID"]) }, { "ChargeStatus", r["ChargeStatus"] }, { "Name", r["Name"] },
                { "Price", Text(r["Price"]) }, { "Count", Text(r["Count"]) }, { "TotalPrice", Text(r["TotalPrice"]) },
                { "HospitalID", r["HospitalID"] }, { "PatientID", Text(r["PatientID"]) }
            });
            return Reply.Ok();
        }

        [Action("Charge/GetInfos_detail")]
        public static object GetDetails(Req r)
        {
            return Reply.Table(r.Db.Query("select " + DetailColumns + " from ChargeDetail d where d.隶属诊所 = ? and d.ChargeID = ? order by d.ID",
                r.Clinic, Text(r["ChargeID"])));
        }

        /// <summary>
        /// Every line of the patient's charges, voided ones left out.
        /// </summary>
        [Action("Charge/GetDataListFromDB_detail_bYpatientID")]
        public static object GetPatientDetails(Req r)
        {
            return Reply.Table(r.Db.Query("select " + DetailColumns + " from ChargeDetail d join Charge c on c.收费ID = d.ChargeID and c.隶属诊所 = d.隶属诊所"
                + " where d.隶属诊所 = ? and c.患者ID = ? and c.收费状态 <> '作废' order by c.收款时间, d.ID", r.Clinic, Text(r["PatientID"])));
        }

        /// <summary>
        /// The deposit ledger: by patient (all when empty) and 登记时间 range (end exclusive); with
        /// withPatient also the patient's name and case number.
        /// </summary>
        [Action("PreCharge/GetInfosDT2")]
        public static object GetPreCharges(Req r)
        {
            string sql = "select " + PreChargeColumns + (r["withPatient"] == "true" ? ", (select 患者姓名 from 患者 p where p.患者编号 = PreCharge.患者ID"
                + " and p.隶属诊所 = PreCharge.隶属诊所) as 患者姓名, 'ZB' || 患者ID as 病例号" : "") + " from PreCharge where 隶属诊所 = ?";
            List<object> args = new List<object> { r.Clinic };
            Filter(r, "患者ID", "患者ID = ?", ref sql, args);
            Filter(r, "起始日期", "登记时间 >= ?", ref sql, args);
            Filter(r, "终止日期", "登记时间 < ?", ref sql, args);
            return Reply.Table(r.Db.Query(sql + " order by 登记时间, 预收费ID", args.ToArray()));
        }

        [Action("PreCharge/Insert")]
        public static object InsertPreCharge(Req r)
        {
            Dictionary<string, object> values = PreChargeValues(r);
            values["登记时间"] = Req.Text(System.DateTime.Now);
            return r.Db.Insert("PreCharge", values).ToString();
        }

        /// <summary>
        /// 预收费ID 0 inserts a row (登记时间 now); otherwise the row's posted columns are updated.
        /// </summary>
        [Action("PreCharge/InsertOrUpdate")]
        public static object InsertOrUpdatePreCharge(Req r)
        {
            if (Number(r["预收费ID"]) == 0)
            {
                InsertPreCharge(r);
                return Reply.Ok();
            }
            Dictionary<string, object> values = PreChargeValues(r).Where(v => r[v.Key] != null && v.Key != "患者ID").ToDictionary(v => v.Key, v => v.Value);
            int rows = r.Db.Update("PreCharge", values, "预收费ID = ? and 隶属诊所 = ?", r["预收费ID"], r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("预交款记录不存在");
        }

        [Action("PreCharge/Delete")]
        public static object DeletePreCharge(Req r)
        {
            int rows = r.Db.Exec("delete from PreCharge where 预收费ID = ? and 隶属诊所 = ?", r["预收费ID"], r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("预交款记录不存在");
        }

        /// <summary>
        /// The patient's deposit balance: Σ收入 + Σ赠送金额 − Σ支出.
        /// </summary>
        [Action("PreCharge/GetFinallyBalance")]
        public static object GetDepositBalance(Req r)
        {
            object balance = r.Db.Scalar("select ifnull(sum(cast(收入 as real) + cast(赠送金额 as real) - cast(支出 as real)), 0) from PreCharge where 隶属诊所 = ? and 患者ID = ?",
                r.Clinic, Text(r["患者ID"]));
            return Reply.Cell(balance);
        }

        [Action("ChargeType/GetInfosDT")]
        public static object GetChargeTypes(Req r)
        {
            return Reply.Table(r.Db.Query("select 类型ID, 类型名称 from ChargeType where 隶属诊所 = ? order by 类型ID", r.Clinic));
        }

        /// <summary>
        /// Disposal items name their charge type, so a renamed type takes its items along.
        /// </summary>
        [Action("ChargeType/InsertOrUpdate")]
        public static object InsertOrUpdateChargeType(Req r)
        {
            if (Number(r["类型ID"]) == 0)
            {
                r.Db.Insert("ChargeType", new Dictionary<string, object> { { "隶属诊所", r.Clinic }, { "类型名称", r["类型名称"] } });
                return Reply.Ok();
            }
            r.Db.Exec("update DisposalConfig set 费用类型 = ? where 隶属诊所 = ? and 费用类型 = (select 类型名称 from ChargeType where 类型ID = ? and 隶属诊所 = ?)",
                r["类型名称"], r.Clinic, r["类型ID"], r.Clinic);
            int rows = r.Db.Exec("update ChargeType set 类型名称 = ? where 类型ID = ? and 隶属诊所 = ?", r["类型名称"], r["类型ID"], r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("收费类型不存在");
        }

        [Action("ChargeType/Delete")]
        public static object DeleteChargeType(Req r)
        {
            int rows = r.Db.Exec("delete from ChargeType where 类型ID = ? and 隶属诊所 = ?", r["类型ID"], r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("收费类型不存在");
        }

        private static Dictionary<string, object> ChargeValues(Req r)
        {
            Dictionary<string, object> values = Columns(r, ChargeNumbers, ChargeTexts);
            values["整单折扣"] = r.Has("整单折扣") ? r["整单折扣"] : "100";
            values["收款时间"] = r.Date("收款时间") ?? Req.Text(System.DateTime.Now);
            return values;
        }

        private static Dictionary<string, object> PreChargeValues(Req r)
        {
            return Columns(r, PreChargeNumbers, PreChargeTexts);
        }

        /// <summary>
        /// The row's columns with the clinic: numbers "0" when not given, texts "" when not given.
        /// </summary>
        private static Dictionary<string, object> Columns(Req r, string[] numbers, string[] texts)
        {
            Dictionary<string, object> values = new Dictionary<string, object> { { "隶属诊所", r.Clinic } };
            foreach (string key in numbers)
            {
                values[key] = Text(r[key]);
            }
            foreach (string key in texts)
            {
                values[key] = r[key] ?? string.Empty;
            }
            return values;
        }

        private static void Filter(Req r, string key, string condition, ref string sql, List<object> args)
        {
            if (r.Has(key))
            {
                sql += " and " + condition;
                args.Add(key == "患者ID" ? Text(r[key]) : key.EndsWith("日期") ? r.Date(key) : r[key]);
            }
        }

        /// <summary>
        /// A posted number as stored: invariant text, "0" when not given.
        /// </summary>
        private static string Text(string value)
        {
            return Reply.Cell(Number(value));
        }

        private static double Number(string value)
        {
            double number;
            return double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number) ? number : 0;
        }
    }
}
