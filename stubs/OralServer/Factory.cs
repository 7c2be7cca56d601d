// Part of the backend stand-in (see Program.cs): outside-processing orders of a patient
// (FactoryInfo) and their lines (FactoryDetail: teeth code, content, colour).
using System;
using System.Collections.Generic;

namespace OralServer
{
    public static class Factory
    {
        public const string Schema = @"
create table if not exists FactoryInfo (外加工编号 integer primary key autoincrement, 隶属诊所 text, 患者编号 text, 外加工单位 text, 取件人 text, 取件人电话 text, 加工天数 text, 送件日期 text, 回件日期 text, 加工单号 text, 加工状态 text, 对患者价格 text, 加工厂价 text, 备注 text, 医师 text, 医师ID text, 修改时间 text);
create table if not exists FactoryDetail (明细ID integer primary key autoincrement, 隶属诊所 text, 外加工编号 text, 牙位编号 text, 加工内容 text, 色号 text, 备注 text);";

        private static readonly string[] Columns = { "外加工单位", "取件人", "取件人电话", "加工天数", "加工单号", "加工状态", "对患者价格", "加工厂价", "备注", "医师", "医师ID" };

        [Action("FactoryInfo/GetInfosDT")]
        public static object GetInfos(Req r)
        {
            return Reply.Table(r.Db.Query("select 外加工编号, 外加工单位, 取件人, 取件人电话, coalesce(nullif(加工天数, ''), '0') as 加工天数, 加工单号, 加工状态, " +
                "coalesce(nullif(对患者价格, ''), '0') as 对患者价格, coalesce(nullif(加工厂价, ''), '0') as 加工厂价, 备注, 修改时间, 医师, coalesce(nullif(医师ID, ''), '0') as 医师ID, 送件日期, 回件日期 " +
                "from FactoryInfo where 隶属诊所 = ? and 患者编号 = ? and (? = '' or 医师ID = ?) order by 外加工编号",
                r.Clinic, r["患者编号"], r["医师ID"] ?? "", r["医师ID"]));
        }

        /// <summary>
        /// b is the new order's 外加工编号.
        /// </summary>
        [Action("FactoryInfo/Insert")]
        public static object Insert(Req r)
        {
            Dictionary<string, object> values = Values(r);
            values["隶属诊所"] = r.Clinic;
            values["患者编号"] = r["患者编号"];
            return r.Db.Insert("FactoryInfo", values).ToString();
        }

        [Action("FactoryInfo/Update")]
        public static object Update(Req r)
        {
            int rows = r.Db.Update("FactoryInfo", Values(r), "外加工编号 = ? and 隶属诊所 = ?", r["外加工编号"], r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("外加工信息不存在");
        }

        [Action("FactoryInfo/Delete")]
        public static object Delete(Req r)
        {
            int rows = r.Db.Exec("delete from FactoryInfo where 外加工编号 = ? and 隶属诊所 = ?", r["外加工编号"], r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("外加工信息不存在");
        }

        [Action("FactoryDetail/GetInfosDT")]
        public static object GetLines(Req r)
        {
            return Reply.Table(r.Db.Query("select 外加工编号, 牙位编号, 加工内容, 色号, 备注 from FactoryDetail where 外加工编号 = ? and 隶属诊所 = ? order by 明细ID",
                r["外加工编号"], r.Clinic));
        }

        [Action("FactoryDetail/Insert")]
        public static object InsertLine(Req r)
        {
            if ((long)r.Db.Scalar("select count(*) from FactoryInfo where 外加工编号 = ? and 隶属诊所 = ?", r["外加工编号"], r.Clinic) == 0)
            {
                return Reply.Fail("外加工信息不存在");
            }
            Dictionary<string, object> values = r.Fields("外加工编号", "牙位编号", "加工内容", "色号", "备注");
            values["隶属诊所"] = r.Clinic;
            r.Db.Insert("FactoryDetail", values);
            return Reply.Ok();
        }

        /// <summary>
        /// Removes every line of the order.
        /// </summary>
        [Action("FactoryDetail/Delete")]
        public static object DeleteLines(Req r)
        {
            r.Db.Exec("delete from FactoryDetail where 外加工编号 = ? and 隶属诊所 = ?", r["外加工编号"], r.Clinic);
            return Reply.Ok();
        }

        /// <summary>
        /// The posted columns of an order; the dates as yyyy-MM-dd (送件日期 today when not given,
        /// 回件日期 empty until the order is back), 修改时间 now.
        /// </summary>
        private static Dictionary<string, object> Values(Req r)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (string key in Columns)
            {
                values[key] = r[key] ?? "";
            }
            string today = Req.Text(DateTime.Now).Substring(0, 10);
            values["送件日期"] = r.Day("送件日期") ?? today;
            values["回件日期"] = r.Day("回件日期");
            values["修改时间"] = Req.Text(DateTime.Now);
            return values;
        }
    }
}
