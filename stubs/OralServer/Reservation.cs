// Part of the backend stand-in (see Program.cs): reservations (预约) and appointment types (预约事项),
// as ReservationHelper and ReservationConfigHelper call them.
using System.Collections.Generic;
using System.Linq;

namespace OralServer
{
    public static class Reservation
    {
        public const string Schema = @"
create table if not exists 预约 (预约编号 integer primary key autoincrement, 隶属诊所 integer, 患者姓名 text, 患者性别 text, 患者电话 text, 预约事项 text, 主治医师 text, 主治医师ID text, 预约日期 text, 起始时间 text, 终止时间 text, 预约备注 text, 预约状态 text);
create table if not exists 预约事项 (类型ID integer primary key autoincrement, 隶属诊所 integer, 类型名称 text);";

        /// <summary>
        /// The posted parameter of each column.
        /// </summary>
        private static readonly Dictionary<string, string> columns = new Dictionary<string, string>
        {
            { "r_patient", "患者姓名" }, { "r_sex", "患者性别" }, { "r_phone", "患者电话" }, { "r_event", "预约事项" },
            { "r_dentist", "主治医师" }, { "r_dentist_id", "主治医师ID" }, { "r_time_start", "起始时间" },
            { "r_time_end", "终止时间" }, { "r_remark", "预约备注" }, { "r_status", "预约状态" }
        };

        /// <summary>
        /// The reservations of the clinic from r_start to r_end (both days included), by dentist id
        /// and by type name when given; ordered by day and start time.
        /// </summary>
        [Action("Reservation/reservation_select")]
        public static object Select(Req r)
        {
            string sql = "select 预约编号, 患者姓名, 患者性别, 预约日期, 预约事项, 患者电话, 预约状态, 预约备注, 起始时间, 终止时间, 主治医师, 主治医师ID from 预约 where 隶属诊所 = ?";
            List<object> args = new List<object> { r.Clinic };
            if (r.Day("r_start") != null)
            {
                sql += " and 预约日期 >= ?";
                args.Add(r.Day("r_start"));
            }
            if (r.Day("r_end") != null)
            {
                sql += " and 预约日期 <= ?";
                args.Add(r.Day("r_end"));
            }
            if (r.Has("r_dentist_id"))
            {
                sql += " and 主治医师ID = ?";
                args.Add(r["r_dentist_id"]);
            }
            if (r.Has("r_e"))
            {
                sql += " and 预约事项 = ?";
                args.Add(r["r_e"]);
            }
            return Reply.Table(r.Db.Query(sql + " order by 预约日期, 起始时间, 预约编号", args.ToArray()));
        }

        /// <summary>
        /// r_srid "0" adds a reservation; another id updates the posted columns of that one.
        /// </summary>
        [Action("Reservation/reservation_InsertOrUpdate")]
        public static object InsertOrUpdate(Req r)
        {
            Dictionary<string, object> values = columns.Where(c => r.Has(c.Key)).ToDictionary(c => c.Value, c => (object)r[c.Key]);
            if (r.Day("r_date") != null)
            {
                values["预约日期"] = r.Day("r_date");
            }
            if (!r.Has("r_srid") || r["r_srid"] == "0")
            {
                values["隶属诊所"] = r.Clinic;
                return r.Db.Insert("预约", values).ToString();
            }
            int rows = r.Db.Update("预约", values, "预约编号 = ? and 隶属诊所 = ?", r["r_srid"], r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("预约不存在");
        }

        [Action("Reservation/reservation_delete")]
        public static object Delete(Req r)
        {
            int rows = r.Db.Exec("delete from 预约 where 预约编号 = ? and 隶属诊所 = ?", r["r_srid"], r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("预约不存在");
        }

        [Action("ReservationEvent/GetInfosDT")]
        public static object GetTypes(Req r)
        {
            return Reply.Table(r.Db.Query("select 类型ID, 类型名称 from 预约事项 where 隶属诊所 = ? order by 类型ID", r.Clinic));
        }

        /// <summary>
        /// 类型ID "0" adds a type; another id renames it (reservations keep the name they were saved with).
        /// </summary>
        [Action("ReservationEvent/InsertOrUpdate")]
        public static object InsertOrUpdateType(Req r)
        {
            if (!r.Has("类型名称"))
            {
                return Reply.Fail("类型名称不能为空");
            }
            if (!r.Has("类型ID") || r["类型ID"] == "0")
            {
                return r.Db.Insert("预约事项", new Dictionary<string, object> { { "隶属诊所", r.Clinic }, { "类型名称", r["类型名称"] } }).ToString();
            }
            int rows = r.Db.Exec("update 预约事项 set 类型名称 = ? where 类型ID = ? and 隶属诊所 = ?", r["类型名称"], r["类型ID"], r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("类型不存在");
        }

        [Action("ReservationEvent/Delete")]
        public static object DeleteType(Req r)
        {
            int rows = r.Db.Exec("delete from 预约事项 where 类型ID = ? and 隶属诊所 = ?", r["类型ID"], r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("类型不存在");
        }
    }
}
