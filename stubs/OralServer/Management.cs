// Part of the backend stand-in (see Program.cs): the management tab — clinic details, roles and
// their functions, employees, disposal types and items, expenses and expense types.
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json.Linq;

namespace OralServer
{
    public static class Management
    {
        public const string Schema = @"
create table if not exists DisposalType (类型ID integer primary key autoincrement, 隶属诊所 integer, 类型名称 text);
create table if not exists DisposalConfig (处置ID integer primary key autoincrement, 隶属诊所 integer, 处置代码 text, 处置名称 text, 处置类型 text, 单位 text, 价格 text, 费用类型 text, 备注 text);
create table if not exists ExpendType (ID integer primary key autoincrement, 隶属诊所 integer, Name text);
create table if not exists Expend (ID integer primary key autoincrement, 隶属诊所 integer, ExpendDate text, Expend text, PayType text, Remark text, ExpendTypeID text, ExpendType text, ResponsiblePersonID text, ResponsiblePerson text);";

        private static readonly string[] HospitalFields = { "门诊名称", "门诊地址", "联系人", "联系电话", "电子邮箱", "QQ号", "备注", "登记人" };
        private static readonly string[] EmployeeFields = { "姓名", "年龄", "性别", "联系电话", "电子邮箱", "QQ号", "职位", "账号", "密码", "权限角色" };
        private static readonly string[] DisposalFields = { "处置代码", "处置名称", "处置类型", "单位", "价格", "费用类型", "备注" };
        private static readonly string[] ExpendFields = { "Expend", "PayType", "Remark", "ExpendTypeID", "ExpendType", "ResponsiblePersonID", "ResponsiblePerson" };

        [Action("Hospital/Update")]
        public static object UpdateHospital(Req r)
        {
            r.Db.Update("诊所", r.Fields(HospitalFields), "门诊编号 = ?", r.Clinic);
            return Reply.Ok();
        }

        /// <summary>
        /// One row per (role, function) of the clinic; 院长 comes first with the whole catalogue.
        /// </summary>
        [Action("Authority/GetInfosDT")]
        public static object GetRoles(Req r)
        {
            return Reply.Table(r.Db.Query(@"select 角色名称, 功能类别, 功能名称, 功能备注, 功能权限ID from (
select '院长' as 角色名称, 类别 as 功能类别, 名称 as 功能名称, 备注 as 功能备注, ID as 功能权限ID, 0 as k from 功能目录
union all
select a.名称, f.类别, f.名称, f.备注, f.ID, 1 from 角色功能 a join 功能目录 f on f.ID = a.功能权限ID where a.隶属诊所 = ? and a.名称 <> '院长')
order by k, 角色名称, 功能权限ID", r.Clinic));
        }

        [Action("Authority/GetInfosDT_config")]
        public static object GetCatalogue(Req r)
        {
            return Reply.Table(r.Db.Query("select ID, 类别, 名称, 备注 from 功能目录 order by ID"));
        }

        [Action("Authority/GetRoleList")]
        public static object GetRoleNames(Req r)
        {
            return Reply.Table(r.Db.Query("select distinct 名称 as 角色名称 from 角色功能 where 隶属诊所 = ? and 名称 <> '院长' order by 名称", r.Clinic));
        }

        /// <summary>
        /// Replaces the functions of role 名称 with the rows of data (院长 keeps everything).
        /// </summary>
        [Action("Authority/Update")]
        public static object UpdateRole(Req r)
        {
            if (!r.Has("名称") || r["名称"] == "院长")
            {
                return Reply.Fail("角色名称无效");
            }
            JArray rows = JArray.Parse(r["data"] ?? "[]");
            r.Db.Exec("delete from 角色功能 where 隶属诊所 = ? and 名称 = ?", r.Clinic, r["名称"]);
            foreach (JToken row in rows)
            {
                r.Db.Exec("insert into 角色功能 (隶属诊所, 名称, 功能权限ID, 备注, 状态) values (?, ?, ?, ?, ?)",
                    r.Clinic, r["名称"], (string)row["功能权限ID"], (string)row["备注"], (string)row["状态"]);
            }
            return Reply.Ok();
        }

        /// <summary>
        /// ID 0 inserts an employee of the clinic, another ID updates the given fields; 账号 stays unique.
        /// </summary>
        [Action("Employee/InsertOrUpdate")]
        public static object SaveEmployee(Req r)
        {
            string id = IdOf(r, "ID");
            if (r.Has("账号") && (long)r.Db.Scalar("select count(*) from 员工 where 账号 = ? and ID <> ?", r["账号"], id ?? "0") > 0)
            {
                return Reply.Fail("账号已存在");
            }
            Dictionary<string, object> fields = r.Fields(EmployeeFields);
            return Save(r, "员工", "ID", id, fields);
        }

        [Action("Employee/Delete")]
        public static object DeleteEmployee(Req r)
        {
            if (r["ID"] == r.EmployeeId)
            {
                return Reply.Fail("无法删除当前登录的账号");
            }
            return Delete(r, "员工", "ID", r["ID"]);
        }

        [Action("DisposalType/GetInfosDT")]
        public static object GetDisposalTypes(Req r)
        {
            return Reply.Table(r.Db.Query("select 类型ID, 类型名称 from DisposalType where 隶属诊所 = ? order by 类型ID", r.Clinic));
        }

        /// <summary>
        /// Items name their type, so a renamed type takes its items along.
        /// </summary>
        [Action("DisposalType/InsertOrUpdate")]
        public static object SaveDisposalType(Req r)
        {
            if (!r.Has("类型名称"))
            {
                return Reply.Fail("类型名称不能为空");
            }
            string id = IdOf(r, "类型ID");
            if (id != null)
            {
                r.Db.Exec("update DisposalConfig set 处置类型 = ? where 隶属诊所 = ? and 处置类型 = (select 类型名称 from DisposalType where 类型ID = ? and 隶属诊所 = ?)",
                    r["类型名称"], r.Clinic, id, r.Clinic);
            }
            return Save(r, "DisposalType", "类型ID", id, r.Fields("类型名称"));
        }

        [Action("DisposalType/Delete")]
        public static object DeleteDisposalType(Req r)
        {
            return Delete(r, "DisposalType", "类型ID", r["类型ID"]);
        }

        /// <summary>
        /// The items of the type named 处置类型 ("" = all).
        /// </summary>
        [Action("DisposalConfig/GetInfosDT")]
        public static object GetDisposalItems(Req r)
        {
            return Reply.Table(r.Db.Query("select 处置ID, 处置代码, 处置名称, 处置类型, 单位, 价格, 费用类型, 备注 from DisposalConfig where 隶属诊所 = ? and (? = '' or 处置类型 = ?) order by 处置ID",
                r.Clinic, r["处置类型"] ?? "", r["处置类型"]));
        }

        [Action("DisposalConfig/InsertOrUpdate")]
        public static object SaveDisposalItem(Req r)
        {
            string id = IdOf(r, "处置ID");
            object reply = Save(r, "DisposalConfig", "处置ID", id, r.Fields(DisposalFields));
            if (id == null)
            {
                SoLibrary.AddSide(r, "处置与收费", "处置编号");
            }
            return reply;
        }

        [Action("DisposalConfig/Delete")]
        public static object DeleteDisposalItem(Req r)
        {
            return Delete(r, "DisposalConfig", "处置ID", r["处置ID"]);
        }

        /// <summary>
        /// Expenses with StartDate &lt;= ExpendDate &lt; EndDate (each optional), of one person when given.
        /// </summary>
        [Action("Expend/Query_info")]
        public static object GetExpenses(Req r)
        {
            return Reply.Table(r.Db.Query(@"select e.ID, e.ExpendDate, e.Expend, e.PayType, e.Remark, coalesce(t.Name, e.ExpendType) as ExpendType, e.ExpendTypeID,
coalesce(p.姓名, e.ResponsiblePerson) as ResponsiblePerson, e.ResponsiblePersonID
from Expend e left join ExpendType t on t.ID = e.ExpendTypeID and t.隶属诊所 = e.隶属诊所 left join 员工 p on p.ID = e.ResponsiblePersonID and p.隶属诊所 = e.隶属诊所
where e.隶属诊所 = ? and (? is null or e.ExpendDate >= ?) and (? is null or e.ExpendDate < ?) and (? is null or e.ResponsiblePersonID = ?)
order by e.ExpendDate, e.ID", r.Clinic, r.Day("StartDate"), r.Day("StartDate"), r.Day("EndDate"), r.Day("EndDate"),
                Nullable(r, "ResponsiblePersonID"), Nullable(r, "ResponsiblePersonID")));
        }

        [Action("Expend/InsertOrUpdate_info")]
        public static object SaveExpense(Req r)
        {
            Dictionary<string, object> fields = r.Fields(ExpendFields);
            fields["ExpendDate"] = r.Day("ExpendDate") ?? Req.Text(System.DateTime.Now).Substring(0, 10);
            if (!r.Has("Expend"))
            {
                fields["Expend"] = "0";
            }
            return Save(r, "Expend", "ID", IdOf(r, "ID"), fields);
        }

        [Action("Expend/Delete_info")]
        public static object DeleteExpense(Req r)
        {
            return Delete(r, "Expend", "ID", r["ID"]);
        }

        [Action("Expend/Query_expendType")]
        public static object GetExpenseTypes(Req r)
        {
            return Reply.Table(r.Db.Query("select ID, Name from ExpendType where 隶属诊所 = ? order by ID", r.Clinic));
        }

        [Action("Expend/InsertOrUpdate_expendType")]
        public static object SaveExpenseType(Req r)
        {
            if (!r.Has("类型名称"))
            {
                return Reply.Fail("类型名称不能为空");
            }
            return Save(r, "ExpendType", "ID", IdOf(r, "类型ID"), new Dictionary<string, object> { { "Name", r["类型名称"] } });
        }

        [Action("Expend/Delete_expendType")]
        public static object DeleteExpenseType(Req r)
        {
            return Delete(r, "ExpendType", "ID", r["类型ID"]);
        }

        /// <summary>
        /// The sum of the expenses of each type from StartDate to EndDate, both days included.
        /// </summary>
        [Action("Expend/StatisByType")]
        public static object SumExpensesByType(Req r)
        {
            return Reply.Table(r.Db.Query(@"select coalesce(t.Name, e.ExpendType) as ExpendType, e.ExpendTypeID, sum(cast(e.Expend as real)) as TotalExpend
from Expend e left join ExpendType t on t.ID = e.ExpendTypeID and t.隶属诊所 = e.隶属诊所
where e.隶属诊所 = ? and (? is null or e.ExpendDate >= ?) and (? is null or e.ExpendDate <= ?)
group by e.ExpendTypeID order by e.ExpendTypeID", r.Clinic, r.Day("StartDate"), r.Day("StartDate"), r.Day("EndDate"), r.Day("EndDate")));
        }

        /// <summary>
        /// The posted row ID, or null for a new row (not given or "0").
        /// </summary>
        private static string IdOf(Req r, string key)
        {
            return r.Has(key) && r[key] != "0" ? r[key] : null;
        }

        private static string Nullable(Req r, string key)
        {
            return r.Has(key) ? r[key] : null;
        }

        /// <summary>
        /// Inserts the row into the clinic when id is null, otherwise updates the clinic's row id.
        /// </summary>
        private static object Save(Req r, string table, string idColumn, string id, Dictionary<string, object> fields)
        {
            if (id == null)
            {
                fields["隶属诊所"] = r.Clinic;
                r.Db.Insert(table, fields);
                return Reply.Ok();
            }
            int rows = r.Db.Update(table, fields, idColumn + " = ? and 隶属诊所 = ?", id, r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("记录不存在");
        }

        private static object Delete(Req r, string table, string idColumn, string id)
        {
            int rows = r.Db.Exec("delete from " + table + " where " + idColumn + " = ? and 隶属诊所 = ?", id, r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("记录不存在");
        }
    }
}
