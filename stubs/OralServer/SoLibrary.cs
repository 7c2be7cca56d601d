// Part of the backend stand-in (see Program.cs): the paths of the so library (001_so), one
// controller per resource class. Where a resource is what another part already stores, it reads and
// writes that table: 门诊信息 = 诊所, 医生信息 = 员工 (its 登录 = Login/Login), 处置类型/处置与收费 =
// DisposalType/DisposalConfig, 患者信息 = 患者, 患者与处置记录 = DisposalInfo, 药品信息 = GoodsConfig,
// 药品库存信息 = the entries less the outs. 患者种类, 患者等级 and 医生职务 are categories of 设置参数
// (患者种类, 会员等级, 职务), the lists the old screens edit in G061. Side tables keep the fields the
// shared tables lack.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace OralServer
{
    public static class SoLibrary
    {
        public const string Schema = @"
create table if not exists 设置参数 (参数编号 integer primary key autoincrement, 隶属诊所 text, 类别 text, 参数名称 text);
create table if not exists 处置与收费 (处置编号 integer primary key, 隶属诊所 text, 计费方式 text, 登记时间 text);
create table if not exists 药品信息 (药品编号 integer primary key, 隶属诊所 text, 药品代码 text, 登记时间 text);";

        /// <summary>
        /// Controller → its 类别 (null: the posted one), key and name as posted and answered.
        /// </summary>
        private static readonly Dictionary<string, string[]> Lists = new Dictionary<string, string[]>
        {
            { "设置参数", new[] { null, "参数编号", "参数名称" } },
            { "患者种类", new[] { "患者种类", "种类编号", "种类名称" } },
            { "患者等级", new[] { "会员等级", "等级编号", "等级名称" } },
            { "医生职务", new[] { "职务", "职务编号", "职务名称" } }
        };

        // Posted name:column (the column is the name when no colon).
        private static readonly string[] ClinicFields = { "门诊名称", "门诊地址", "联系人", "联系电话", "电子邮箱", "QQ号", "备注", "登记人" };
        private static readonly string[] DoctorFields = { "医生姓名:姓名", "性别", "年龄", "联系电话", "电子邮箱", "QQ号", "职位", "医生账号:账号", "医生密码:密码" };
        private static readonly string[] DisposalFields = { "处置代码", "处置名称", "处置类型", "单位", "价格", "费用类型", "备注" };
        private static readonly string[] MedicineFields = { "分类名称:类型", "药品名称:名称", "规格型号:规格", "单位", "默认售价:价格", "备注" };
        private static readonly string[] PatientFields =
        {
            "患者姓名", "主治医生", "主治医生编号", "NameLogogram", "年龄", "联系地址", "性别", "手机号码", "会员等级", "会员卡号",
            "患者来源", "患者类型", "职业", "过敏史", "既往史", "社保号"
        };

        private const string DoctorColumns = "ID as 医生编号, 姓名 as 医生姓名, 性别, 年龄, 联系电话, 电子邮箱, QQ号, 职位, 账号 as 医生账号";
        private const string DisposalSelect = "select d.处置ID as 处置编号, d.处置代码, d.处置类型, d.处置名称, d.费用类型, x.计费方式, "
            + "ifnull(nullif(d.价格, ''), '0') as 价格, d.单位, d.备注 from DisposalConfig d left join 处置与收费 x on x.处置编号 = d.处置ID where d.隶属诊所 = ?";
        private const string MedicineSelect = "select g.ID as 药品编号, g.类型 as 分类名称, x.药品代码, g.名称 as 药品名称, g.规格 as 规格型号, g.单位, "
            + "ifnull(nullif(g.价格, ''), '0') as 默认售价, g.备注 from GoodsConfig g left join 药品信息 x on x.药品编号 = g.ID where g.隶属诊所 = ?";
        private const string PatientColumns = "患者编号, 患者姓名, 主治医生, 主治医生编号, 年龄, 联系地址, 性别, 手机号码, 会员等级, 会员卡号, 登记时间, "
            + "出生年月, 患者来源, 患者类型, 职业, 过敏史, 既往史, 社保号";

        // ---- 设置参数 and the lists kept in it ----

        [Action("设置参数/新增"), Action("患者种类/新增"), Action("患者等级/新增"), Action("医生职务/新增")]
        public static object AddParameter(Req r)
        {
            string[] list = Lists[Controller(r)];
            string category = list[0] ?? r["类别"];
            if (string.IsNullOrEmpty(category))
            {
                return Reply.Fail("类别不能为空");
            }
            if (!r.Has(list[2]))
            {
                return Reply.Fail(list[2] + "不能为空");
            }
            return r.Db.Insert("设置参数", new Dictionary<string, object> { { "隶属诊所", r.Clinic }, { "类别", category }, { "参数名称", r[list[2]] } }).ToString();
        }

        [Action("设置参数/修改"), Action("患者种类/修改"), Action("患者等级/修改"), Action("医生职务/修改")]
        public static object ChangeParameter(Req r)
        {
            string[] list = Lists[Controller(r)];
            if (!r.Has(list[2]))
            {
                return Reply.Fail(list[2] + "不能为空");
            }
            return Done(r.Db.Exec("update 设置参数 set 参数名称 = ? where 参数编号 = ? and 隶属诊所 = ? and (? is null or 类别 = ?)",
                r[list[2]], r[list[1]], r.Clinic, list[0], list[0]));
        }

        [Action("设置参数/删除"), Action("患者种类/删除"), Action("患者等级/删除"), Action("医生职务/删除")]
        public static object DeleteParameter(Req r)
        {
            string[] list = Lists[Controller(r)];
            return Done(r.Db.Exec("delete from 设置参数 where 参数编号 = ? and 隶属诊所 = ? and (? is null or 类别 = ?)", r[list[1]], r.Clinic, list[0], list[0]));
        }

        /// <summary>
        /// The entries of the category as (key, name): a list, and the (value, text) of a combo box.
        /// </summary>
        [Action("设置参数/获取dt"), Action("设置参数/下拉"), Action("患者种类/获取"), Action("患者等级/获取"), Action("患者等级/下拉"),
            Action("医生职务/获取"), Action("医生职务/下拉")]
        public static object ListParameters(Req r)
        {
            string[] list = Lists[Controller(r)];
            return Reply.Table(r.Db.Query("select 参数编号 as " + list[1] + ", 参数名称 as " + list[2] + " from 设置参数 where 隶属诊所 = ? and 类别 = ? order by 参数编号",
                r.Clinic, list[0] ?? r["类别"]));
        }

        [Action("设置参数/获取ht")]
        public static object GetParameter(Req r)
        {
            return One(r.Db.Query("select 参数编号, 类别, 参数名称 from 设置参数 where 参数编号 = ? and 隶属诊所 = ?", r["参数编号"], r.Clinic));
        }

        // ---- 门诊信息: the clinic of the Token ----

        [Action("门诊信息/取值")]
        public static object GetClinic(Req r)
        {
            return One(r.Db.Query("select 门诊编号, " + string.Join(", ", ClinicFields) + " from 诊所 where 门诊编号 = ?", r.Clinic));
        }

        [Action("门诊信息/新增")]
        public static object AddClinic(Req r)
        {
            return r.Has("门诊名称") ? (object)r.Db.Insert("诊所", r.Fields(ClinicFields)).ToString() : Reply.Fail("门诊名称不能为空");
        }

        [Action("门诊信息/修改")]
        public static object ChangeClinic(Req r)
        {
            return Done(r.Db.Update("诊所", r.Fields(ClinicFields), "门诊编号 = ? and 门诊编号 = ?", r["门诊编号"], r.Clinic));
        }

        [Action("门诊信息/删除")]
        public static object DeleteClinic(Req r)
        {
            return Done(r.Db.Exec("delete from 诊所 where 门诊编号 = ? and 门诊编号 = ?", r["门诊编号"], r.Clinic));
        }

        // ---- 医生信息: the employees ----

        /// <summary>
        /// Signs in with 医生账号 and 医生密码 as Login/Login does with 账号 and 密码.
        /// </summary>
        [Action("医生信息/登录", Anonymous = true)]
        public static object SignIn(Req r)
        {
            return Account.Login(new Req(r.Server, new Dictionary<string, string> { { "账号", r["医生账号"] }, { "密码", r["医生密码"] } }, r.Http));
        }

        [Action("医生信息/新增")]
        public static object AddDoctor(Req r)
        {
            if (!r.Has("医生姓名"))
            {
                return Reply.Fail("医生姓名不能为空");
            }
            if (AccountTaken(r, "0"))
            {
                return Reply.Fail("账号已存在");
            }
            Dictionary<string, object> fields = Posted(r, DoctorFields);
            fields["隶属诊所"] = r.Clinic;
            return r.Db.Insert("员工", fields).ToString();
        }

        [Action("医生信息/修改")]
        public static object ChangeDoctor(Req r)
        {
            if (AccountTaken(r, r["医生编号"]))
            {
                return Reply.Fail("账号已存在");
            }
            return Done(r.Db.Update("员工", Posted(r, DoctorFields), "ID = ? and 隶属诊所 = ?", r["医生编号"], r.Clinic));
        }

        [Action("医生信息/删除")]
        public static object DeleteDoctor(Req r)
        {
            if (r["医生编号"] == r.EmployeeId)
            {
                return Reply.Fail("无法删除当前登录的账号");
            }
            return Done(r.Db.Exec("delete from 员工 where ID = ? and 隶属诊所 = ?", r["医生编号"], r.Clinic));
        }

        /// <summary>
        /// The doctors whose name contains 医生姓名 (none given: all), without their passwords.
        /// </summary>
        [Action("医生信息/取值dt")]
        public static object ListDoctors(Req r)
        {
            return Reply.Table(r.Db.Query("select " + DoctorColumns + " from 员工 where 隶属诊所 = ? and 姓名 like ? order by ID", r.Clinic, "%" + r["医生姓名"] + "%"));
        }

        [Action("医生信息/下拉")]
        public static object DoctorChoices(Req r)
        {
            return Reply.Table(r.Db.Query("select ID as 医生编号, 姓名 as 医生姓名 from 员工 where 隶属诊所 = ? order by ID", r.Clinic));
        }

        [Action("医生信息/取值ht")]
        public static object GetDoctor(Req r)
        {
            return One(r.Db.Query("select " + DoctorColumns + ", 密码 as 医生密码 from 员工 where ID = ? and 隶属诊所 = ?", r["医生编号"], r.Clinic));
        }

        // ---- 处置类型 and 处置与收费 ----

        [Action("处置类型/新增")]
        public static object AddDisposalType(Req r)
        {
            if (!r.Has("类型名称"))
            {
                return Reply.Fail("类型名称不能为空");
            }
            return r.Db.Insert("DisposalType", new Dictionary<string, object> { { "隶属诊所", r.Clinic }, { "类型名称", r["类型名称"] } }).ToString();
        }

        /// <summary>
        /// Items name their type, so a renamed type takes its items along.
        /// </summary>
        [Action("处置类型/修改")]
        public static object ChangeDisposalType(Req r)
        {
            if (!r.Has("类型名称"))
            {
                return Reply.Fail("类型名称不能为空");
            }
            r.Db.Exec("update DisposalConfig set 处置类型 = ? where 隶属诊所 = ? and 处置类型 = (select 类型名称 from DisposalType where 类型ID = ? and 隶属诊所 = ?)",
                r["类型名称"], r.Clinic, r["类型编号"], r.Clinic);
            return Done(r.Db.Exec("update DisposalType set 类型名称 = ? where 类型ID = ? and 隶属诊所 = ?", r["类型名称"], r["类型编号"], r.Clinic));
        }

        [Action("处置类型/删除")]
        public static object DeleteDisposalType(Req r)
        {
            return Done(r.Db.Exec("delete from DisposalType where 类型ID = ? and 隶属诊所 = ?", r["类型编号"], r.Clinic));
        }

        [Action("处置类型/获取")]
        public static object ListDisposalTypes(Req r)
        {
            return Reply.Table(DisposalTypes(r));
        }

        /// <summary>
        /// The type names, comma-separated.
        /// </summary>
        [Action("处置类型/获取str")]
        public static object DisposalTypeNames(Req r)
        {
            return string.Join(",", DisposalTypes(r).Rows.Cast<DataRow>().Select(row => row["类型名称"]));
        }

        [Action("处置与收费/新增")]
        public static object AddDisposal(Req r)
        {
            return r.Has("处置名称") ? AddWithSide(r, "DisposalConfig", DisposalFields, "处置与收费", "处置编号", "计费方式") : Reply.Fail("处置名称不能为空");
        }

        [Action("处置与收费/修改")]
        public static object ChangeDisposal(Req r)
        {
            return ChangeWithSide(r, "DisposalConfig", "处置ID", DisposalFields, "处置与收费", "处置编号", "计费方式");
        }

        [Action("处置与收费/删除")]
        public static object DeleteDisposal(Req r)
        {
            return DeleteWithSide(r, "DisposalConfig", "处置ID", "处置与收费", "处置编号");
        }

        /// <summary>
        /// The items of the type 处置类型 (when given) whose name contains 处置名称, set up from 处置日期1
        /// to 处置日期2 (each day included, each when given).
        /// </summary>
        [Action("处置与收费/获取")]
        public static object ListDisposals(Req r)
        {
            return Reply.Table(r.Db.Query(DisposalSelect + " and (? is null or d.处置类型 = ?) and ifnull(d.处置名称, '') like ?" + Between("x"),
                r.Clinic, Given(r, "处置类型"), Given(r, "处置类型"), "%" + r["处置名称"] + "%",
                r.Day("处置日期1"), r.Day("处置日期1"), r.Day("处置日期2"), r.Day("处置日期2")));
        }

        [Action("处置与收费/获取ht")]
        public static object GetDisposal(Req r)
        {
            return One(r.Db.Query(DisposalSelect + " and d.处置ID = ?", r.Clinic, r["处置编号"]));
        }

        // ---- 患者信息 and 患者与处置记录 ----

        [Action("患者信息/新增")]
        public static object AddPatient(Req r)
        {
            if (!r.Has("患者姓名"))
            {
                return Reply.Fail("患者姓名不能为空");
            }
            Dictionary<string, object> fields = PatientDates(r);
            fields["隶属诊所"] = r.Clinic;
            if (!r.Has("登记时间"))
            {
                fields["登记时间"] = Req.Text(DateTime.Now).Substring(0, 10);
            }
            return r.Db.Insert("患者", fields).ToString();
        }

        [Action("患者信息/修改")]
        public static object ChangePatient(Req r)
        {
            return Done(r.Db.Update("患者", PatientDates(r), "患者编号 = ? and 隶属诊所 = ?", r["患者编号"], r.Clinic));
        }

        /// <summary>
        /// Deletes the patient and its visits, as Patient/Delete does.
        /// </summary>
        [Action("患者信息/删除")]
        public static object DeletePatient(Req r)
        {
            int rows = r.Db.Exec("delete from 患者 where 患者编号 = ? and 隶属诊所 = ?", r["患者编号"], r.Clinic);
            r.Db.Exec("delete from TreatmentInfo where PatientID = ? and 隶属诊所 = ?", r["患者编号"], r.Clinic);
            return Done(rows);
        }

        /// <summary>
        /// The patients whose name contains 患者姓名 (none given: all), newest first.
        /// </summary>
        [Action("患者信息/获取dt")]
        public static object ListPatients(Req r)
        {
            return Reply.Table(r.Db.Query("select " + PatientColumns + " from 患者 where 隶属诊所 = ? and ifnull(患者姓名, '') like ? order by 患者编号 desc",
                r.Clinic, "%" + r["患者姓名"] + "%"));
        }

        [Action("患者信息/获取ht")]
        public static object GetPatient(Req r)
        {
            return One(r.Db.Query("select " + PatientColumns + " from 患者 where 患者编号 = ? and 隶属诊所 = ?", r["患者编号"], r.Clinic));
        }

        /// <summary>
        /// The number the next patient will get.
        /// </summary>
        [Action("患者信息/获取病例编号")]
        public static object NextPatientNumber(Req r)
        {
            return r.Db.Scalar("select ifnull((select seq from sqlite_sequence where name = '患者'), 0) + 1").ToString();
        }

        /// <summary>
        /// Sets the member level and card number as posted (会员等级编号 is the level's 参数编号, not kept).
        /// </summary>
        [Action("患者信息/修改等级")]
        public static object ChangePatientLevel(Req r)
        {
            return Done(r.Db.Exec("update 患者 set 会员等级 = ?, 会员卡号 = ? where 患者编号 = ? and 隶属诊所 = ?", r["会员等级"], r["会员卡号"], r["患者编号"], r.Clinic));
        }

        [Action("患者信息/获取患者姓名")]
        public static object PatientName(Req r)
        {
            object name = r.Db.Scalar("select 患者姓名 from 患者 where 患者编号 = ? and 隶属诊所 = ?", r["患者编号"], r.Clinic);
            return name == null ? Reply.Fail("记录不存在") : (object)Reply.Cell(name);
        }

        /// <summary>
        /// Records a disposal item of the clinic (处置编号) done for one of its patients as a disposal record
        /// of the patient (DisposalInfo): 数量 (1), 金额 (price × 数量), 医生编号, 处置日期 (now), 备注; 未收费 as any new record.
        /// </summary>
        [Action("患者与处置记录/新增")]
        public static object AddPatientDisposal(Req r)
        {
            if ((long)r.Db.Scalar("select count(*) from 患者 where 患者编号 = ? and 隶属诊所 = ?", r["患者编号"], r.Clinic) == 0)
            {
                return Reply.Fail("患者不存在");
            }
            DataTable item = r.Db.Query("select 处置名称, ifnull(nullif(价格, ''), '0') as 价格, 费用类型 from DisposalConfig where 处置ID = ? and 隶属诊所 = ?", r["处置编号"], r.Clinic);
            if (item.Rows.Count == 0)
            {
                return Reply.Fail("处置不存在");
            }
            string count = Given(r, "数量") ?? "1";
            double total = double.Parse((string)item.Rows[0]["价格"], CultureInfo.InvariantCulture) * double.Parse(count, CultureInfo.InvariantCulture);
            return r.Db.Insert("DisposalInfo", new Dictionary<string, object>
            {
                { "隶属诊所", r.Clinic }, { "患者ID", r["患者编号"] }, { "处置日期", r.Date("处置日期") ?? Req.Text(DateTime.Now) },
                { "处置名称", item.Rows[0]["处置名称"] }, { "处置说明", Given(r, "备注") }, { "处置单价", item.Rows[0]["价格"] }, { "处置数量", count },
                { "处置总价", Given(r, "金额") ?? Reply.Cell(total) }, { "费用类型", item.Rows[0]["费用类型"] }, { "收费状态", "未收费" }, { "处置医生ID", Given(r, "医生编号") ?? "0" },
                { "处置医生名称", r.Db.Scalar("select 姓名 from 员工 where ID = ? and 隶属诊所 = ?", r["医生编号"], r.Clinic) }
            }).ToString();
        }

        // ---- 药品信息 and 药品库存信息 ----

        [Action("药品信息/新增")]
        public static object AddMedicine(Req r)
        {
            return r.Has("药品名称") ? AddWithSide(r, "GoodsConfig", MedicineFields, "药品信息", "药品编号", "药品代码") : Reply.Fail("药品名称不能为空");
        }

        [Action("药品信息/修改")]
        public static object ChangeMedicine(Req r)
        {
            return ChangeWithSide(r, "GoodsConfig", "ID", MedicineFields, "药品信息", "药品编号", "药品代码");
        }

        [Action("药品信息/删除")]
        public static object DeleteMedicine(Req r)
        {
            return DeleteWithSide(r, "GoodsConfig", "ID", "药品信息", "药品编号");
        }

        /// <summary>
        /// The medicines of the 分类名称 (when given) whose name contains 药品名称, set up from riqi1 to
        /// riqi2 (each day included, each when given).
        /// </summary>
        [Action("药品信息/取值dt")]
        public static object ListMedicines(Req r)
        {
            return Reply.Table(r.Db.Query(MedicineSelect + " and (? is null or g.类型 = ?) and ifnull(g.名称, '') like ?" + Between("x") + " order by g.ID",
                r.Clinic, Given(r, "分类名称"), Given(r, "分类名称"), "%" + r["药品名称"] + "%", r.Day("riqi1"), r.Day("riqi1"), r.Day("riqi2"), r.Day("riqi2")));
        }

        [Action("药品信息/取值ht")]
        public static object GetMedicine(Req r)
        {
            return One(r.Db.Query(MedicineSelect + " and g.ID = ?", r.Clinic, r["药品编号"]));
        }

        /// <summary>
        /// The stock of each batch (批次号, 有效期) of the medicines: entries less outs, with the mean
        /// purchase price of its entries; of one 药品编号 or the names containing 药品名称 when given.
        /// </summary>
        [Action("药品库存信息/取值dt")]
        public static object ListStock(Req r)
        {
            return Reply.Table(r.Db.Query(@"select e.物品ID as 药品编号, g.名称 as 库存名称, e.批次 as 批次号, e.有效期,
cast(e.数量 - ifnull((select sum(cast(o.数量 as integer)) from OutRecord o where o.隶属诊所 = e.隶属诊所 and o.物品ID = e.物品ID
  and ifnull(o.批次, '') = e.批次 and ifnull(o.有效期, '') = e.有效期), 0) as text) as 库存数量,
round(case when e.数量 > 0 then e.金额 / e.数量 else 0 end, 2) as 采购单价
from (select 隶属诊所, 物品ID, ifnull(批次, '') as 批次, ifnull(有效期, '') as 有效期, sum(cast(数量 as integer)) as 数量, sum(cast(总金额 as real)) as 金额
  from EntryRecord where 隶属诊所 = ? group by 物品ID, ifnull(批次, ''), ifnull(有效期, '')) e
join GoodsConfig g on g.ID = e.物品ID and g.隶属诊所 = e.隶属诊所
where (? is null or e.物品ID = ?) and ifnull(g.名称, '') like ? order by g.名称, e.批次, e.有效期",
                r.Clinic, Given(r, "药品编号"), Given(r, "药品编号"), "%" + r["药品名称"] + "%"));
        }

        // ---- shared ----

        private static string Controller(Req r)
        {
            return Uri.UnescapeDataString(r.Http.Url.AbsolutePath).TrimStart('/').Split('/')[0];
        }

        private static string Given(Req r, string key)
        {
            return r.Has(key) ? r[key] : null;
        }

        private static object Done(int rows)
        {
            return rows > 0 ? Reply.Ok() : Reply.Fail("记录不存在");
        }

        /// <summary>
        /// One record as an object, or a failure when there is none.
        /// </summary>
        private static object One(DataTable rows)
        {
            if (rows.Rows.Count == 0)
            {
                return Reply.Fail("记录不存在");
            }
            return rows.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => Reply.Cell(rows.Rows[0][c]));
        }

        /// <summary>
        /// The posted fields of map ("name:column" or "name") by column, an empty one as null (as Req.Fields).
        /// </summary>
        private static Dictionary<string, object> Posted(Req r, string[] map)
        {
            return map.Select(m => m.Split(':')).Where(m => r[m[0]] != null).ToDictionary(m => m[m.Length - 1], m => (object)Given(r, m[0]));
        }

        // The side table's 登记时间 from the first ? to the second (days, both when given).
        private static string Between(string side)
        {
            return " and (? is null or substr(" + side + ".登记时间, 1, 10) >= ?) and (? is null or substr(" + side + ".登记时间, 1, 10) <= ?)";
        }

        private static bool AccountTaken(Req r, string id)
        {
            return r.Has("医生账号") && (long)r.Db.Scalar("select count(*) from 员工 where 账号 = ? and ID <> ?", r["医生账号"], id ?? "0") > 0;
        }

        private static DataTable DisposalTypes(Req r)
        {
            return r.Db.Query("select 类型ID as 类型编号, 类型名称 from DisposalType where 隶属诊所 = ? order by 类型ID", r.Clinic);
        }

        private static Dictionary<string, object> PatientDates(Req r)
        {
            Dictionary<string, object> fields = r.Fields(PatientFields);
            foreach (string day in new[] { "登记时间", "出生年月" }.Where(d => r[d] != null))
            {
                fields[day] = r.Day(day);
            }
            return fields;
        }

        /// <summary>
        /// Inserts the row of the shared table and its side row (the extra field, set up now); answers the key.
        /// </summary>
        private static object AddWithSide(Req r, string table, string[] map, string side, string key, string extra)
        {
            Dictionary<string, object> fields = Posted(r, map);
            fields["隶属诊所"] = r.Clinic;
            long id = r.Db.Insert(table, fields);
            r.Db.Insert(side, new Dictionary<string, object> { { key, id }, { "隶属诊所", r.Clinic }, { extra, r[extra] }, { "登记时间", Req.Text(DateTime.Now) } });
            return id.ToString();
        }

        /// <summary>
        /// Gives the row just inserted into a shared table by another tab its side row, set up now.
        /// </summary>
        internal static void AddSide(Req r, string side, string key)
        {
            r.Db.Exec("insert into " + side + " (" + key + ", 隶属诊所, 登记时间) values (last_insert_rowid(), ?, ?)", r.Clinic, Req.Text(DateTime.Now));
        }

        private static object ChangeWithSide(Req r, string table, string idColumn, string[] map, string side, string key, string extra)
        {
            int rows = r.Db.Update(table, Posted(r, map), idColumn + " = ? and 隶属诊所 = ?", r[key], r.Clinic);
            if (rows > 0 && r[extra] != null)
            {
                r.Db.Exec("insert or ignore into " + side + " (" + key + ", 隶属诊所) values (?, ?)", r[key], r.Clinic);
                r.Db.Exec("update " + side + " set " + extra + " = ? where " + key + " = ?", r[extra], r[key]);
            }
            return Done(rows);
        }

        private static object DeleteWithSide(Req r, string table, string idColumn, string side, string key)
        {
            int rows = r.Db.Exec("delete from " + table + " where " + idColumn + " = ? and 隶属诊所 = ?", r[key], r.Clinic);
            r.Db.Exec("delete from " + side + " where " + key + " = ? and 隶属诊所 = ?", r[key], r.Clinic);
            return Done(rows);
        }
    }
}
