// Part of the backend stand-in (see Program.cs): revisits (回访) of the clinic's patients.
using System.Collections.Generic;

namespace OralServer
{
    public static class Revisit
    {
        public const string Schema = @"
create table if not exists Revisit (回访ID integer primary key autoincrement, 隶属诊所 integer, 患者ID text, 患者姓名 text, 就诊时间 text, 回访日期 text,
    回访状态 text, 回访内容 text, 回访结果 text, 备注 text, 回访人员 text, 回访人员ID text, 医师姓名 text, 医师ID text);";

        private static readonly string[] fields = { "患者ID", "患者姓名", "就诊时间", "回访日期", "回访状态", "回访内容", "回访结果", "备注", "回访人员", "回访人员ID", "医师姓名", "医师ID" };

        private const string Select = "select 回访ID, 患者ID, 患者姓名, 就诊时间, 回访日期, 回访状态, 回访内容, 回访结果, 备注, 医师姓名, ifnull(医师ID, '0') as 医师ID, 回访人员, ifnull(回访人员ID, '0') as 回访人员ID from Revisit where 隶属诊所 = ?";

        /// <summary>
        /// The revisits of one patient, of one executor when 回访人员ID is given.
        /// </summary>
        [Action("Revisit/GetInfosDT_CurrentPatient")]
        public static object ListOfPatient(Req r)
        {
            string sql = Select + " and 患者ID = ?";
            List<object> args = new List<object> { r.Clinic, r["患者ID"] };
            if (r.Has("回访人员ID"))
            {
                sql += " and 回访人员ID = ?";
                args.Add(r["回访人员ID"]);
            }
            return Reply.Table(r.Db.Query(sql + " order by 回访日期 desc, 回访ID desc", args.ToArray()));
        }

        /// <summary>
        /// All revisits with 回访日期 between the two dates (both inclusive), by patient name, doctor and state.
        /// </summary>
        [Action("Revisit/GetInfosDT_All")]
        public static object ListAll(Req r)
        {
            string sql = Select + " and 患者姓名 like ?";
            List<object> args = new List<object> { r.Clinic, "%" + r["患者姓名"] + "%" };
            if (r.Has("起始日期"))
            {
                sql += " and date(回访日期) >= ?";
                args.Add(r.Day("起始日期"));
            }
            if (r.Has("终止日期"))
            {
                sql += " and date(回访日期) <= ?";
                args.Add(r.Day("终止日期"));
            }
            if (r.Has("医师ID"))
            {
                sql += " and 医师ID = ?";
                args.Add(r["医师ID"]);
            }
            if (r.Has("回访状态"))
            {
                sql += " and 回访状态 = ?";
                args.Add(r["回访状态"]);
            }
            return Reply.Table(r.Db.Query(sql + " order by 回访日期, 回访ID", args.ToArray()));
        }

        /// <summary>
        /// 回访ID 0 adds a revisit, another id updates it.
        /// </summary>
        [Action("Revisit/InsertOrUpdate")]
        public static object InsertOrUpdate(Req r)
        {
            Dictionary<string, object> values = r.Fields(fields);
            if (!r.Has("回访ID") || r["回访ID"] == "0")
            {
                values["隶属诊所"] = r.Clinic;
                return r.Db.Insert("Revisit", values).ToString();
            }
            return r.Db.Update("Revisit", values, "回访ID = ? and 隶属诊所 = ?", r["回访ID"], r.Clinic) > 0 ? Reply.Ok() : Reply.Fail("回访记录不存在");
        }

        [Action("Revisit/Delete")]
        public static object Delete(Req r)
        {
            int rows = r.Db.Exec("delete from Revisit where 回访ID = ? and 患者ID = ? and 隶属诊所 = ?", r["回访ID"], r["患者ID"], r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("回访记录不存在");
        }
    }
}
