// Part of the backend stand-in (see Program.cs): a patient's disposal (treatment) records and the
// tooth-position charts they point at (牙位ID = 牙位序号).
using System.Collections.Generic;
using System.Linq;

namespace OralServer
{
    public static class Disposal
    {
        public const string Schema = @"
create table if not exists DisposalInfo (处置记录ID integer primary key autoincrement, 隶属诊所 integer, 患者ID text, 处置日期 text, 就诊情况 text, 处置名称 text, 处置说明 text, 处置单价 text, 牙位ID text, 处置数量 text, 处置总价 text, 费用类型 text, 收费状态 text, 处置医生名称 text, 处置医生ID text);
create table if not exists TeethPosition (牙位序号 integer primary key autoincrement, 隶属诊所 integer, 恒左上 text, 恒左下 text, 恒右上 text, 恒右下 text, 乳左上 text, 乳左下 text, 乳右上 text, 乳右下 text);";

        private static readonly string[] Columns = { "患者ID", "处置日期", "就诊情况", "处置名称", "处置说明", "处置单价", "牙位ID", "处置数量", "处置总价", "费用类型", "收费状态", "处置医生名称", "处置医生ID" };

        /// <summary>Read by the client as numbers, so never stored empty.</summary>
        private static readonly string[] Numbers = { "患者ID", "处置单价", "处置数量", "处置总价", "处置医生ID" };

        private static readonly string[] Quadrants = { "恒左上", "恒左下", "恒右上", "恒右下", "乳左上", "乳左下", "乳右上", "乳右下" };

        private const string Select = "select d.处置记录ID, d.患者ID, d.处置日期, d.就诊情况, d.处置名称, d.处置说明, d.处置单价, d.牙位ID, d.处置数量, d.处置总价, d.费用类型, d.收费状态, d.处置医生名称, d.处置医生ID";

        /// <summary>
        /// The posted keys among the given columns (empty counts: it clears a text column).
        /// </summary>
        private static Dictionary<string, object> Posted(Req r, IEnumerable<string> keys)
        {
            return keys.Where(k => r[k] != null).ToDictionary(k => k, k => (object)(k == "处置日期" ? r.Date(k) ?? r[k]
                : Numbers.Contains(k) && r[k] == "" ? "0" : r[k]));
        }

        [Action("DisposalInfo/GetDataInDataTable")]
        public static object List(Req r)
        {
            return Reply.Table(r.Db.Query(Select + " from DisposalInfo d where d.隶属诊所 = ? and d.患者ID = ? and (? = '' or d.处置医生ID = ?) order by d.处置日期 desc, d.处置记录ID",
                r.Clinic, r["患者ID"], r["处置医生ID"] ?? "", r["处置医生ID"]));
        }

        /// <summary>
        /// Records of every patient: 起始日期 ≤ 处置日期 < 终止日期 (each optional), the patient's
        /// name containing 患者姓名, and one doctor when 处置医生ID is given.
        /// </summary>
        [Action("DisposalInfo/GetDataInDataTable_All")]
        public static object ListAll(Req r)
        {
            return Reply.Table(r.Db.Query(Select + ", p.患者姓名 from DisposalInfo d left join 患者 p on p.患者编号 = d.患者ID and p.隶属诊所 = d.隶属诊所"
                + " where d.隶属诊所 = ? and (? is null or d.处置日期 >= ?) and (? is null or d.处置日期 < ?) and ifnull(p.患者姓名, '') like ?"
                + " and (? = '' or d.处置医生ID = ?) order by d.处置日期 desc, d.处置记录ID",
                r.Clinic, r.Day("起始日期"), r.Day("起始日期"), r.Day("终止日期"), r.Day("终止日期"), "%" + r["患者姓名"] + "%",
                r["处置医生ID"] ?? "", r["处置医生ID"]));
        }

        /// <summary>
        /// 处置记录ID empty or 0 inserts; otherwise only the posted columns change (the charge
        /// screen posts just the ID and 收费状态).
        /// </summary>
        [Action("DisposalInfo/InsertOrUpdate")]
        public static object InsertOrUpdate(Req r)
        {
            Dictionary<string, object> values = Posted(r, Columns);
            if (!r.Has("处置记录ID") || r["处置记录ID"] == "0")
            {
                foreach (string k in Numbers.Where(k => !values.ContainsKey(k)))
                {
                    values[k] = "0";
                }
                values["隶属诊所"] = r.Clinic;
                return r.Db.Insert("DisposalInfo", values).ToString();
            }
            return r.Db.Update("DisposalInfo", values, "处置记录ID = ? and 隶属诊所 = ?", r["处置记录ID"], r.Clinic) > 0
                ? Reply.Ok(r["处置记录ID"]) : Reply.Fail("处置记录不存在");
        }

        [Action("DisposalInfo/Delete")]
        public static object Delete(Req r)
        {
            return r.Db.Exec("delete from DisposalInfo where 处置记录ID = ? and 隶属诊所 = ? and (? = '' or 患者ID = ?)",
                r["处置记录ID"], r.Clinic, r["患者ID"] ?? "", r["患者ID"]) > 0 ? Reply.Ok() : Reply.Fail("处置记录不存在");
        }

        [Action("TeethPosition/GetInfosDT")]
        public static object Teeth(Req r)
        {
            return Reply.Table(r.Db.Query("select 牙位序号, " + string.Join(", ", Quadrants.Select(q => "ifnull(" + q + ", '') as " + q))
                + " from TeethPosition where 牙位序号 = ? and 隶属诊所 = ?", r["牙位序号"], r.Clinic));
        }

        /// <summary>b is the new 牙位序号.</summary>
        [Action("TeethPosition/Insert")]
        public static object InsertTeeth(Req r)
        {
            Dictionary<string, object> values = Posted(r, Quadrants);
            values["隶属诊所"] = r.Clinic;
            return r.Db.Insert("TeethPosition", values).ToString();
        }

        [Action("TeethPosition/Update")]
        public static object UpdateTeeth(Req r)
        {
            return r.Db.Update("TeethPosition", Posted(r, Quadrants), "牙位序号 = ? and 隶属诊所 = ?", r["牙位序号"], r.Clinic) > 0
                ? Reply.Ok() : Reply.Fail("牙位记录不存在");
        }

        [Action("TeethPosition/Delete")]
        public static object DeleteTeeth(Req r)
        {
            return r.Db.Exec("delete from TeethPosition where 牙位序号 = ? and 隶属诊所 = ?", r["牙位序号"], r.Clinic) > 0
                ? Reply.Ok() : Reply.Fail("牙位记录不存在");
        }
    }
}
