// Part of the backend stand-in (see Program.cs): the warehouse (库房) tab. Goods types and goods,
// suppliers, entry (入库) and outbound (出库) records, and the stock count (盘点). The stock of a
// goods batch is worked out from the records: entries less outs per (物品ID, 批次, 有效期).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace OralServer
{
    public static class Warehouse
    {
        public const string Schema = @"
create table if not exists GoodsType (类型ID integer primary key autoincrement, 隶属诊所 text, 类型名称 text);
create table if not exists GoodsConfig (ID integer primary key autoincrement, 隶属诊所 text, 类型 text, 名称 text, NameLogogram text, 规格 text, 单位 text, 价格 text, 最低报警数量 text, 使用方法 text, 备注 text);
create table if not exists Provider (ID integer primary key autoincrement, 隶属诊所 text, 名称 text, 联系人 text, 联系方式 text, 备注 text, 登记时间 text);
create table if not exists EntryRecord (ID integer primary key autoincrement, 隶属诊所 text, 物品ID text, 批次 text, 有效期 text, 供应商 text, 入库单号 text, 入库时间 text, 数量 text, 总金额 text, 库管员 text, 备注 text);
create table if not exists OutRecord (ID integer primary key autoincrement, 隶属诊所 text, 物品ID text, 批次 text, 有效期 text, 出库单号 text, 出库时间 text, 领用人 text, 数量 text, 总金额 text, 领用类型 text, 库管员 text, 备注 text);
create table if not exists WarehouseCheck (隶属诊所 text, GoodsID text, Batch text, RealCount text, UpdateTime text);";

        // The goods columns every stock or record reply carries; numbers stay numeric for a deleted goods.
        private const string GoodsColumns = "g.类型 as 类型, g.名称 as 名称, g.规格 as 规格, g.单位 as 单位, ifnull(nullif(g.价格, ''), '0') as 价格, "
            + "ifnull(nullif(g.最低报警数量, ''), '0') as 最低报警数量";

        // A goods whose name or its pinyin initials contain the text (case-insensitive).
        private const string NameMatches = "(instr(upper(ifnull(g.名称, '')), upper(?)) > 0 or instr(upper(ifnull(g.NameLogogram, '')), upper(?)) > 0)";

        // ---- goods types ----

        [Action("GoodsType/GetInfosDT")]
        public static object GetTypes(Req r)
        {
            return Reply.Table(r.Db.Query("select 类型ID, 类型名称 from GoodsType where 隶属诊所 = ? order by 类型ID", r.Clinic));
        }

        /// <summary>
        /// 类型ID 0 adds a type; otherwise renames it, and its goods (which keep the type by name) with it.
        /// </summary>
        [Action("GoodsType/InsertOrUpdate")]
        public static object SaveType(Req r)
        {
            if (!r.Has("类型名称"))
            {
                return Reply.Fail("类型名称不能为空");
            }
            if (IsNew(r["类型ID"]))
            {
                r.Db.Insert("GoodsType", new Dictionary<string, object> { { "隶属诊所", r.Clinic }, { "类型名称", r["类型名称"] } });
                return Reply.Ok();
            }
            object old = r.Db.Scalar("select 类型名称 from GoodsType where 类型ID = ? and 隶属诊所 = ?", r["类型ID"], r.Clinic);
            if (old == null)
            {
                return Reply.Fail("类型不存在");
            }
            r.Db.Exec("update GoodsType set 类型名称 = ? where 类型ID = ? and 隶属诊所 = ?", r["类型名称"], r["类型ID"], r.Clinic);
            r.Db.Exec("update GoodsConfig set 类型 = ? where 类型 = ? and 隶属诊所 = ?", r["类型名称"], old, r.Clinic);
            return Reply.Ok();
        }

        [Action("GoodsType/Delete")]
        public static object DeleteType(Req r)
        {
            r.Db.Exec("delete from GoodsType where 类型ID = ? and 隶属诊所 = ?", r["类型ID"], r.Clinic);
            return Reply.Ok();
        }

        // ---- goods ----

        /// <summary>
        /// The goods of the clinic, of one type when 类型 is given (处方药品类 is the medicine list).
        /// </summary>
        [Action("GoodsConfig/GetInfosDT")]
        public static object GetGoods(Req r)
        {
            return Reply.Table(r.Db.Query("select ID, 类型, 名称, 规格, 单位, ifnull(nullif(价格, ''), '0') as 价格, "
                + "ifnull(nullif(最低报警数量, ''), '0') as 最低报警数量, 使用方法, 备注 from GoodsConfig "
                + "where 隶属诊所 = ? and (? = '' or 类型 = ?) order by ID", r.Clinic, r["类型"] ?? "", r["类型"] ?? ""));
        }

        [Action("GoodsConfig/InsertOrUpdate")]
        public static object SaveGoods(Req r)
        {
            if (!r.Has("名称"))
            {
                return Reply.Fail("物品名称不能为空");
            }
            object reply = Save(r, "GoodsConfig", null, "类型", "名称", "NameLogogram", "规格", "单位", "价格", "最低报警数量", "使用方法", "备注");
            if (IsNew(r["ID"]))
            {
                SoLibrary.AddSide(r, "药品信息", "药品编号");
            }
            return reply;
        }

        /// <summary>
        /// An unsaved row (ID 0) or a goods already gone counts as deleted.
        /// </summary>
        [Action("GoodsConfig/Delete")]
        public static object DeleteGoods(Req r)
        {
            r.Db.Exec("delete from GoodsConfig where ID = ? and 隶属诊所 = ?", r["ID"], r.Clinic);
            return Reply.Ok();
        }

        // ---- suppliers ----

        [Action("Provider/GetInfosDT")]
        public static object GetProviders(Req r)
        {
            return Reply.Table(r.Db.Query("select ID, 名称, 联系人, 联系方式, 备注, 登记时间 from Provider where 隶属诊所 = ? order by ID", r.Clinic));
        }

        [Action("Provider/InsertOrUpdate")]
        public static object SaveProvider(Req r)
        {
            if (!r.Has("名称"))
            {
                return Reply.Fail("供应商名称不能为空");
            }
            return Save(r, "Provider", "登记时间", "名称", "联系人", "联系方式", "备注");
        }

        [Action("Provider/Delete")]
        public static object DeleteProvider(Req r)
        {
            r.Db.Exec("delete from Provider where ID = ? and 隶属诊所 = ?", r["ID"], r.Clinic);
            return Reply.Ok();
        }

        // ---- entries and outs ----

        [Action("EntryRecord/InsertOrUpdate")]
        public static object SaveEntry(Req r)
        {
            return SaveRecord(r, "EntryRecord", "入库时间", "入库单号", "供应商", "库管员");
        }

        /// <summary>
        /// Entries with 起始日期 ≤ 入库时间 &lt; 终止日期, by goods name (or its initials), order number,
        /// supplier name and type; with the goods and the supplier.
        /// </summary>
        [Action("EntryRecord/GetInfosDT")]
        public static object GetEntries(Req r)
        {
            List<object> args = new List<object>();
            string where = RecordFilter(r, "入库时间", "入库单号", args);
            if (r.Has("供应商名称"))
            {
                where += " and p.名称 = ?";
                args.Add(r["供应商名称"]);
            }
            return Reply.Table(r.Db.Query("select e.物品ID, " + GoodsColumns.Replace("g.名称 as 名称", "g.名称 as 物品名称")
                + ", e.有效期, e.批次, ifnull(nullif(e.供应商, ''), '0') as 供应商, p.名称 as 供应商名称, p.联系人, p.联系方式, "
                + "e.ID, e.入库单号, e.入库时间, ifnull(nullif(e.数量, ''), '0') as 数量, ifnull(nullif(e.总金额, ''), '0') as 总金额, e.库管员, e.备注 "
                + "from EntryRecord e left join GoodsConfig g on g.ID = e.物品ID left join Provider p on p.ID = e.供应商 "
                + "where " + where + " order by e.入库时间 desc, e.ID desc", args.ToArray()));
        }

        [Action("EntryRecord/Delete")]
        public static object DeleteEntry(Req r)
        {
            r.Db.Exec("delete from EntryRecord where ID = ? and 隶属诊所 = ?", r["ID"], r.Clinic);
            return Reply.Ok();
        }

        [Action("EntryRecord/DeleteAll")]
        public static object DeleteEntries(Req r)
        {
            return DeleteAll(r, "EntryRecord");
        }

        [Action("OutRecord/InsertOrUpdate")]
        public static object SaveOut(Req r)
        {
            return SaveRecord(r, "OutRecord", "出库时间", "出库单号", "领用人", "领用类型", "库管员");
        }

        /// <summary>
        /// Outs with 起始日期 ≤ 出库时间 &lt; 终止日期, by goods name, order number, receiver and receive type.
        /// </summary>
        [Action("OutRecord/GetInfosDT")]
        public static object GetOuts(Req r)
        {
            List<object> args = new List<object>();
            string where = RecordFilter(r, "出库时间", "出库单号", args);
            foreach (string key in new[] { "领用人", "领用类型" }.Where(r.Has))
            {
                where += " and e." + key + " = ?";
                args.Add(r[key]);
            }
            return Reply.Table(r.Db.Query("select e.物品ID, " + GoodsColumns + ", e.有效期, e.批次, e.ID, e.出库单号, e.出库时间, e.领用人, "
                + "ifnull(nullif(e.数量, ''), '0') as 数量, ifnull(nullif(e.总金额, ''), '0') as 总金额, e.领用类型, e.库管员, e.备注 "
                + "from OutRecord e left join GoodsConfig g on g.ID = e.物品ID where " + where + " order by e.出库时间 desc, e.ID desc", args.ToArray()));
        }

        [Action("OutRecord/Delete")]
        public static object DeleteOut(Req r)
        {
            r.Db.Exec("delete from OutRecord where ID = ? and 隶属诊所 = ?", r["ID"], r.Clinic);
            return Reply.Ok();
        }

        [Action("OutRecord/DeleteAll")]
        public static object DeleteOuts(Req r)
        {
            return DeleteAll(r, "OutRecord");
        }

        // ---- stock and stock count ----

        /// <summary>
        /// One row per (物品ID, 批次, 有效期): 入库数量, 出库数量, 当前库存 = entries − outs, and the last
        /// count of that goods batch (RealCount and UpdateTime; never counted: RealCount = 当前库存).
        /// Without 数量=0 only rows with stock; with it also the goods never entered. 有效期: rows
        /// that expire by that day. 物品名称 is the name or its pinyin initials.
        /// </summary>
        [Action("CurrentInventory/GetInfosDT")]
        public static object GetStock(Req r)
        {
            string stock = "select 物品ID, ifnull(批次, '') as 批次, ifnull(有效期, '') as 有效期, cast(数量 as integer) as 入, 0 as 出 from EntryRecord where 隶属诊所 = ? "
                + "union all select 物品ID, ifnull(批次, ''), ifnull(有效期, ''), 0, cast(数量 as integer) from OutRecord where 隶属诊所 = ? "
                + "union all select cast(ID as text), '', '', 0, 0 from GoodsConfig where 隶属诊所 = ? and ID not in (select 物品ID from EntryRecord where 隶属诊所 = ?)";
            string sql = "select * from (select cast(s.入库数量 - s.出库数量 as text) as 当前库存, s.物品ID, " + GoodsColumns + ", s.有效期, s.批次, "
                + "cast(s.入库数量 as text) as 入库数量, cast(s.出库数量 as text) as 出库数量, "
                + "ifnull(c.RealCount, cast(s.入库数量 - s.出库数量 as text)) as RealCount, ifnull(c.UpdateTime, '') as UpdateTime, g.NameLogogram "
                + "from (select 物品ID, 批次, 有效期, sum(入) as 入库数量, sum(出) as 出库数量 from (" + stock + ") group by 物品ID, 批次, 有效期) s "
                + "left join GoodsConfig g on g.ID = s.物品ID "
                + "left join WarehouseCheck c on c.隶属诊所 = ? and c.GoodsID = s.物品ID and c.Batch = s.批次) g where 1 = 1";
            List<object> args = Enumerable.Repeat<object>(r.Clinic, 5).ToList();
            if (r["数量"] != "0")
            {
                sql += " and g.当前库存 <> '0'";
            }
            if (r.Has("有效期"))
            {
                sql += " and g.有效期 <> '' and g.有效期 <= ?";
                args.Add(r.Day("有效期"));
            }
            if (r.Has("类型"))
            {
                sql += " and g.类型 = ?";
                args.Add(r["类型"]);
            }
            if (r.Has("物品名称"))
            {
                sql += " and " + NameMatches;
                args.Add(r["物品名称"]);
                args.Add(r["物品名称"]);
            }
            DataTable table = r.Db.Query(sql + " order by g.类型, g.名称, g.批次, g.有效期", args.ToArray());
            table.Columns.Remove("NameLogogram");
            return Reply.Table(table);
        }

        /// <summary>
        /// Keeps the real count of a goods batch (GoodsID, Batch) and the time it was counted.
        /// </summary>
        [Action("WarehouseCheck/InsertOrUpdate")]
        public static object SaveCheck(Req r)
        {
            string goods = Number(r["GoodsID"]);
            string batch = r["Batch"] ?? "";
            string now = Req.Text(DateTime.Now);
            int rows = r.Db.Exec("update WarehouseCheck set RealCount = ?, UpdateTime = ? where 隶属诊所 = ? and GoodsID = ? and Batch = ?",
                r["RealCount"], now, r.Clinic, goods, batch);
            if (rows == 0)
            {
                r.Db.Insert("WarehouseCheck", new Dictionary<string, object>
                {
                    { "隶属诊所", r.Clinic }, { "GoodsID", goods }, { "Batch", batch }, { "RealCount", r["RealCount"] }, { "UpdateTime", now }
                });
            }
            return Reply.Ok();
        }

        // ---- shared ----

        private static bool IsNew(string id)
        {
            return string.IsNullOrEmpty(id) || Number(id) == "0";
        }

        /// <summary>
        /// The client posts its doubles as text ("5"); keeps them as the integer text the tables use.
        /// </summary>
        private static string Number(string value)
        {
            double number;
            return double.TryParse(value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out number)
                ? ((long)number).ToString() : value;
        }

        /// <summary>
        /// ID 0 inserts a row of the clinic (the stamp column, when given, set to now);
        /// any other ID updates that row of the clinic with the posted columns.
        /// </summary>
        private static object Save(Req r, string table, string stamp, params string[] columns)
        {
            Dictionary<string, object> values = columns.ToDictionary(c => c, c => (object)(r[c] ?? ""));
            if (IsNew(r["ID"]))
            {
                values["隶属诊所"] = r.Clinic;
                if (stamp != null)
                {
                    values[stamp] = Req.Text(DateTime.Now);
                }
                r.Db.Insert(table, values);
                return Reply.Ok();
            }
            return r.Db.Update(table, values, "ID = ? and 隶属诊所 = ?", Number(r["ID"]), r.Clinic) > 0 ? Reply.Ok() : Reply.Fail("记录不存在");
        }

        /// <summary>
        /// An entry or out: the goods batch and validity, count, total and the named columns; an empty
        /// time is stamped now on insert and kept on update.
        /// </summary>
        private static object SaveRecord(Req r, string table, string time, params string[] columns)
        {
            if (!r.Has("物品ID") || Number(r["物品ID"]) == "0")
            {
                return Reply.Fail("请选择物品");
            }
            Dictionary<string, object> values = columns.Concat(new[] { "数量", "总金额", "备注" }).ToDictionary(c => c, c => (object)(r[c] ?? ""));
            values["物品ID"] = Number(r["物品ID"]);
            values["批次"] = r["批次"] ?? "";
            values["有效期"] = r.Day("有效期") ?? "";
            if (values.ContainsKey("供应商"))
            {
                values["供应商"] = Number(r["供应商"]);
            }
            if (r.Has(time) || IsNew(r["ID"]))
            {
                values[time] = r.Date(time) ?? Req.Text(DateTime.Now);
            }
            if (IsNew(r["ID"]))
            {
                values["隶属诊所"] = r.Clinic;
                r.Db.Insert(table, values);
                return Reply.Ok();
            }
            return r.Db.Update(table, values, "ID = ? and 隶属诊所 = ?", Number(r["ID"]), r.Clinic) > 0 ? Reply.Ok() : Reply.Fail("记录不存在");
        }

        /// <summary>
        /// The clinic's records in [起始日期, 终止日期) on the time column, by goods name (contains, name
        /// or initials), order number (contains) and goods type.
        /// </summary>
        private static string RecordFilter(Req r, string time, string code, List<object> args)
        {
            string where = "e.隶属诊所 = ?";
            args.Add(r.Clinic);
            if (r.Has("起始日期"))
            {
                where += " and e." + time + " >= ?";
                args.Add(r.Day("起始日期"));
            }
            if (r.Has("终止日期"))
            {
                where += " and e." + time + " < ?";
                args.Add(r.Day("终止日期"));
            }
            if (r.Has("物品名称"))
            {
                where += " and " + NameMatches;
                args.Add(r["物品名称"]);
                args.Add(r["物品名称"]);
            }
            if (r.Has(code))
            {
                where += " and instr(e." + code + ", ?) > 0";
                args.Add(r[code]);
            }
            if (r.Has("类型"))
            {
                where += " and g.类型 = ?";
                args.Add(r["类型"]);
            }
            return where;
        }

        /// <summary>
        /// IDS is the client's in-list text, e.g. ('12','13').
        /// </summary>
        private static object DeleteAll(Req r, string table)
        {
            string[] ids = (r["IDS"] ?? "").Trim('(', ')', ' ').Split(',').Select(s => Number(s.Trim().Trim('\''))).Where(s => s != "").ToArray();
            foreach (string id in ids)
            {
                r.Db.Exec("delete from " + table + " where ID = ? and 隶属诊所 = ?", id, r.Clinic);
            }
            return ids.Length > 0 ? Reply.Ok() : Reply.Fail("请选择要删除的记录");
        }
    }
}
