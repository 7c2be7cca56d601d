// Part of the backend stand-in (see Program.cs): prescriptions (header PrescriptionInfo) and their
// medicine lines (PrescriptionDetail). A line names its medicine by the goods ID of the warehouse's
// GoodsConfig table; the line query joins the goods columns in. The charge state is kept on the
// header and on its lines alike.
using System.Collections.Generic;

namespace OralServer
{
    public static class Prescription
    {
        public const string Schema = @"
create table if not exists PrescriptionInfo (处方ID integer primary key autoincrement, 隶属诊所 text, 患者ID text, 收费状态 text, 合计金额 text, 备注 text, 登记时间 text, 医师 text, 医师ID text);
create table if not exists PrescriptionDetail (处方明细 integer primary key autoincrement, 隶属诊所 text, 处方ID text, 药品ID text, 数量 text, 金额 text, 备注 text, 收费状态 text);";

        private static readonly string[] HeaderColumns = { "收费状态", "合计金额", "备注", "医师", "医师ID" };

        [Action("PrescriptionInfo/GetPrescriptionInfosDT")]
        public static object GetInfos(Req r)
        {
            return Reply.Table(r.Db.Query("select 处方ID, 收费状态, coalesce(nullif(合计金额, ''), '0') as 合计金额, 备注, 登记时间, 医师, coalesce(nullif(医师ID, ''), '0') as 医师ID " +
                "from PrescriptionInfo where 隶属诊所 = ? and 患者ID = ? order by 登记时间, 处方ID", r.Clinic, r["患者ID"]));
        }

        /// <summary>
        /// 处方ID "0" or empty inserts; b is the prescription's ID either way.
        /// </summary>
        [Action("PrescriptionInfo/InsertOrUpdata")]
        public static object InsertOrUpdate(Req r)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (string key in HeaderColumns)
            {
                values[key] = r[key] ?? "";
            }
            values["登记时间"] = r.Date("登记时间") ?? r["登记时间"] ?? "";
            if (!r.Has("收费状态"))
            {
                values["收费状态"] = "未收费";
            }
            if (!r.Has("处方ID") || r["处方ID"] == "0")
            {
                values["隶属诊所"] = r.Clinic;
                values["患者ID"] = r["患者ID"];
                return r.Db.Insert("PrescriptionInfo", values).ToString();
            }
            if (r.Db.Update("PrescriptionInfo", values, "处方ID = ? and 隶属诊所 = ?", r["处方ID"], r.Clinic) == 0)
            {
                return Reply.Fail("处方不存在");
            }
            SetLineState(r, (string)values["收费状态"]);
            return r["处方ID"];
        }

        [Action("PrescriptionInfo/DeletePrescriptionInfo")]
        public static object Delete(Req r)
        {
            int rows = r.Db.Exec("delete from PrescriptionInfo where 处方ID = ? and 隶属诊所 = ?", r["处方ID"], r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("处方不存在");
        }

        /// <summary>
        /// The charge state of a prescription: set on the header and on every line of it.
        /// </summary>
        [Action("PrescriptionInfo/UpdatePrescriptionInfo")]
        public static object UpdateState(Req r)
        {
            if (!r.Has("收费状态"))
            {
                return Reply.Fail("收费状态不能为空");
            }
            int rows = r.Db.Exec("update PrescriptionInfo set 收费状态 = ? where 处方ID = ? and 隶属诊所 = ?", r["收费状态"], r["处方ID"], r.Clinic);
            if (rows == 0)
            {
                return Reply.Fail("处方不存在");
            }
            SetLineState(r, r["收费状态"]);
            return Reply.Ok();
        }

        /// <summary>
        /// A new line takes the charge state of its prescription.
        /// </summary>
        [Action("PrescriptionDetail/InsertPrescriptionDetail")]
        public static object InsertLine(Req r)
        {
            object state = r.Db.Scalar("select 收费状态 from PrescriptionInfo where 处方ID = ? and 隶属诊所 = ?", r["处方ID"], r.Clinic);
            if (state == null)
            {
                return Reply.Fail("处方不存在");
            }
            Dictionary<string, object> values = r.Fields("处方ID", "药品ID", "数量", "金额", "备注");
            values["隶属诊所"] = r.Clinic;
            values["收费状态"] = state;
            r.Db.Insert("PrescriptionDetail", values);
            return Reply.Ok();
        }

        /// <summary>
        /// The lines of the patient's prescriptions (of one doctor when 医师ID is given, of one
        /// prescription when 处方ID is given), with the columns of their goods; 备注 is the line's own.
        /// </summary>
        [Action("PrescriptionDetail/GetPrescriptionDetailDT")]
        public static object GetLines(Req r)
        {
            return Reply.Table(r.Db.Query("select d.处方ID, coalesce(nullif(d.数量, ''), '0') as 数量, coalesce(nullif(d.金额, ''), '0') as 金额, d.收费状态, " +
                "g.名称, coalesce(nullif(g.价格, ''), '0') as 价格, d.药品ID, g.单位, g.规格, g.使用方法, d.备注 " +
                "from PrescriptionDetail d join PrescriptionInfo p on p.处方ID = d.处方ID left join GoodsConfig g on g.ID = d.药品ID " +
                "where p.隶属诊所 = ? and p.患者ID = ? and (? = '' or p.医师ID = ?) and (? = '' or d.处方ID = ?) order by d.处方ID, d.处方明细",
                r.Clinic, r["患者ID"], r["医师ID"] ?? "", r["医师ID"], r["处方ID"] ?? "", r["处方ID"]));
        }

        [Action("PrescriptionDetail/Delete")]
        public static object DeleteLines(Req r)
        {
            r.Db.Exec("delete from PrescriptionDetail where 处方ID = ? and 隶属诊所 = ?", r["处方ID"], r.Clinic);
            return Reply.Ok();
        }

        private static void SetLineState(Req r, string state)
        {
            r.Db.Exec("update PrescriptionDetail set 收费状态 = ? where 处方ID = ? and 隶属诊所 = ?", state, r["处方ID"], r.Clinic);
        }
    }
}
