// Part of the backend stand-in (see Program.cs): clinics, sign-in, registration and the roles'
// functions. Sign-in and SMS are plain stand-ins: tokens are random and the validation code is
// made up and returned in b (the client compares it itself).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace OralServer
{
    public static class Account
    {
        public const string Schema = @"
create table if not exists 诊所 (门诊编号 integer primary key autoincrement, 门诊名称 text, 门诊地址 text, 联系人 text, 联系电话 text, 电子邮箱 text, QQ号 text, 备注 text, 登记人 text);
create table if not exists 员工 (ID integer primary key autoincrement, 隶属诊所 integer, 姓名 text, 年龄 text, 性别 text, 联系电话 text, 电子邮箱 text, QQ号 text, 职位 text, 账号 text, 密码 text, 权限角色 text);
create table if not exists 功能目录 (ID integer primary key, 类别 text, 名称 text, 备注 text);
create table if not exists 角色功能 (隶属诊所 integer, 名称 text, 功能权限ID integer, 备注 text, 状态 text);
create table if not exists 登录令牌 (Token text primary key, 诊所 integer, 员工ID integer);";

        private static readonly Random random = new Random();

        /// <summary>
        /// The function catalogue (every name the client checks), read from Data/functions.txt.
        /// </summary>
        public static void SeedCatalogue(Db db)
        {
            if ((long)db.Scalar("select count(*) from 功能目录") > 0)
            {
                return;
            }
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "functions.txt");
            int id = 1;
            foreach (string line in File.ReadAllLines(file).Where(l => l.Contains('\t')))
            {
                string[] parts = line.Split('\t');
                db.Exec("insert into 功能目录 (ID, 类别, 名称, 备注) values (?, ?, ?, ?)", id++, parts[0], parts[1], parts[1]);
            }
        }

        [Action("Message/GetValidateNumber", Anonymous = true)]
        public static object GetValidateNumber(Req r)
        {
            string code;
            lock (random)
            {
                code = random.Next(100000, 1000000).ToString();
            }
            Console.WriteLine("validation code for " + r["Phone"] + " (" + r["Action"] + "): " + code);
            return code;
        }

        [Action("Register/IsAccountExist", Anonymous = true)]
        public static object IsAccountExist(Req r)
        {
            bool exists = (long)r.Db.Scalar("select count(*) from 员工 where 账号 = ?", r["Account"]) > 0;
            return exists ? Reply.Ok() : Reply.Fail("账号不存在");
        }

        /// <summary>
        /// Creates the clinic and its first employee (院长, who holds every function); b is the clinic number.
        /// </summary>
        [Action("Register/InsertAccount", Anonymous = true)]
        public static object InsertAccount(Req r)
        {
            if (!r.Has("Account") || !r.Has("PassWord"))
            {
                return Reply.Fail("账号和密码不能为空");
            }
            if ((long)r.Db.Scalar("select count(*) from 员工 where 账号 = ?", r["Account"]) > 0)
            {
                return Reply.Fail("账号已注册");
            }
            long clinic = r.Db.Insert("诊所", new Dictionary<string, object> { { "联系人", r["Name"] } });
            r.Db.Insert("员工", new Dictionary<string, object>
            {
                { "隶属诊所", clinic }, { "姓名", r["Name"] }, { "账号", r["Account"] }, { "密码", r["PassWord"] },
                { "职位", "院长" }, { "权限角色", "院长" }
            });
            return clinic.ToString();
        }

        [Action("Hospital/Register", Anonymous = true)]
        public static object RegisterHospital(Req r)
        {
            int rows = r.Db.Update("诊所", r.Fields("门诊名称", "门诊地址", "联系人", "联系电话", "电子邮箱", "QQ号", "备注", "登记人"),
                "门诊编号 = ?", r["门诊编号"]);
            return rows > 0 ? Reply.Ok() : Reply.Fail("诊所不存在");
        }

        /// <summary>
        /// Sets up a new clinic: its role 院长 with every function of the catalogue.
        /// </summary>
        [Action("InitData/InitdataConfig_specific", Anonymous = true)]
        public static object InitClinic(Req r)
        {
            if ((long)r.Db.Scalar("select count(*) from 诊所 where 门诊编号 = ?", r["HospitalID"]) == 0)
            {
                return Reply.Fail("诊所不存在");
            }
            r.Db.Exec("delete from 角色功能 where 隶属诊所 = ? and 名称 = '院长'", r["HospitalID"]);
            r.Db.Exec("insert into 角色功能 (隶属诊所, 名称, 功能权限ID, 备注, 状态) select ?, '院长', ID, 备注, '正常' from 功能目录", r["HospitalID"]);
            return Reply.Ok();
        }

        [Action("Login/Login", Anonymous = true)]
        public static object Login(Req r)
        {
            return SignIn(r, false);
        }

        [Action("Login/MandatoryLogin", Anonymous = true)]
        public static object MandatoryLogin(Req r)
        {
            return SignIn(r, true);
        }

        [Action("Login/Exit")]
        public static object Exit(Req r)
        {
            r.Db.Exec("delete from 登录令牌 where Token = ?", r["Token"]);
            return Reply.Ok();
        }

        [Action("Employee/SetNewPassword", Anonymous = true)]
        public static object SetNewPassword(Req r)
        {
            if (!r.Has("密码"))
            {
                return Reply.Fail("密码不能为空");
            }
            int rows = r.Db.Exec("update 员工 set 密码 = ? where 账号 = ?", r["密码"], r["账号"]);
            return rows > 0 ? Reply.Ok() : Reply.Fail("账号不存在");
        }

        /// <summary>
        /// The functions of a role of the request's clinic; 院长 has them all.
        /// </summary>
        [Action("Authority/GetInfosDT_function")]
        public static object GetFunctionsOfRole(Req r)
        {
            string select = "select f.ID as 功能权限ID, f.类别 as 功能类别, f.名称 as 功能名称, f.备注 as 功能备注 from 功能目录 f";
            if (r["角色名称"] == "院长")
            {
                return Reply.Table(r.Db.Query(select + " order by f.ID"));
            }
            return Reply.Table(r.Db.Query(select + " where f.ID in (select 功能权限ID from 角色功能 where 隶属诊所 = ? and 名称 = ?) order by f.ID",
                r.Clinic, r["角色名称"]));
        }

        /// <summary>
        /// The employees of the clinic whose 姓名 contains the posted one ("" = all).
        /// </summary>
        [Action("Employee/GetInfosDT")]
        public static object GetEmployees(Req r)
        {
            return Reply.Table(r.Db.Query("select ID, 姓名, 年龄, 性别, 联系电话, 电子邮箱, QQ号, 职位, 账号, 密码, 权限角色 from 员工 where 隶属诊所 = ? and 姓名 like ? order by ID",
                r.Clinic, "%" + r["姓名"] + "%"));
        }

        [Action("Hospital/GetInfo")]
        public static object GetHospital(Req r)
        {
            return Reply.Table(r.Db.Query("select * from 诊所 where 门诊编号 = ?", r.Clinic));
        }

        private static object SignIn(Req r, bool mandatory)
        {
            DataTable rows = r.Db.Query("select * from 员工 where 账号 = ? and 密码 = ?", r["账号"], r["密码"]);
            if (!r.Has("账号") || rows.Rows.Count == 0)
            {
                return Reply.Fail("用户名或密码不正确");
            }
            DataRow employee = rows.Rows[0];
            if (mandatory)
            {
                r.Db.Exec("delete from 登录令牌 where 员工ID = ?", employee["ID"]);
            }
            else if ((long)r.Db.Scalar("select count(*) from 登录令牌 where 员工ID = ?", employee["ID"]) > 0)
            {
                return new Reply { A = "2", B = "该账户已登录" };
            }
            string token = Guid.NewGuid().ToString("N");
            r.Db.Exec("insert into 登录令牌 (Token, 诊所, 员工ID) values (?, ?, ?)", token, employee["隶属诊所"], employee["ID"]);
            Dictionary<string, string> user = rows.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => Reply.Cell(employee[c]));
            user["Token"] = token;
            return user;
        }
    }
}
