// Part of the backend stand-in (see Program.cs): patients and their visits (就诊登记), as
// PatientHelper and TreatRegisterHelper call them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace OralServer
{
    public static class Patient
    {
        public const string Schema = @"
create table if not exists 患者 (患者编号 integer primary key autoincrement, 隶属诊所 integer, 主治医生 text, 主治医生编号 text,
  患者姓名 text, NameLogogram text, 年龄 text, 联系地址 text, 性别 text, 手机号码 text, 会员等级 text, 会员卡号 text, 登记时间 text,
  出生年月 text, 患者来源 text, 患者类型 text, 职业 text, 过敏史 text, 既往史 text, 社保号 text);
create table if not exists TreatmentInfo (ID integer primary key autoincrement, 隶属诊所 integer, PatientID text, DoctorID text,
  TreatNumber text, TreatDate text, TreatDateTime text, DisposalCost text, PrescriptionCost text);";

        private static readonly string[] Columns =
        {
            "主治医生", "主治医生编号", "患者姓名", "NameLogogram", "年龄", "联系地址", "性别", "手机号码", "会员等级", "会员卡号",
            "登记时间", "出生年月", "患者来源", "患者类型", "职业", "过敏史", "既往史", "社保号"
        };

        private const string PatientColumns = "p.患者姓名, p.NameLogogram, p.主治医生, p.主治医生编号, p.手机号码, p.年龄, p.性别, p.联系地址, "
            + "p.会员卡号, p.会员等级, p.登记时间, p.出生年月, p.患者来源, p.患者类型, p.社保号, p.职业, p.过敏史, p.既往史";

        /// <summary>
        /// The clinic's patients, newest number first; 主治医生编号 and the 登记时间 range narrow them when given.
        /// </summary>
        [Action("Patient/GetInfosDT")]
        public static object GetInfos(Req r)
        {
            return Reply.Table(r.Db.Query("select p.患者编号, " + PatientColumns + " from 患者 p where p.隶属诊所 = ?"
                + " and (? is null or p.主治医生编号 = ?) and (? is null or substr(p.登记时间, 1, 10) >= ?) and (? is null or substr(p.登记时间, 1, 10) <= ?)"
                + " order by p.患者编号 desc",
                r.Clinic, Given(r, "主治医生编号"), Given(r, "主治医生编号"), r.Day("起始日期"), r.Day("起始日期"), r.Day("终止日期"), r.Day("终止日期")));
        }

        /// <summary>
        /// 患者编号 "0" (or none) inserts the patient and its first visit (初诊 with its main doctor on the
        /// day of registration); any other number updates that patient with every posted field.
        /// </summary>
        [Action("Patient/InsertOrUpdate2")]
        public static object InsertOrUpdate(Req r)
        {
            Dictionary<string, object> fields = Columns.Where(c => r[c] != null).ToDictionary(c => c, c => (object)Given(r, c));
            fields["登记时间"] = r.Day("登记时间");
            fields.Remove("出生年月");
            if (r.Has("出生年月"))
            {
                fields["出生年月"] = r.Day("出生年月");
            }
            if (!r.Has("患者编号") || r["患者编号"] == "0")
            {
                if (!r.Has("患者姓名"))
                {
                    return Reply.Fail("患者姓名不能为空");
                }
                fields["登记时间"] = fields["登记时间"] ?? DateTime.Now.ToString("yyyy-MM-dd");
                fields["隶属诊所"] = r.Clinic;
                long id = r.Db.Insert("患者", fields);
                string day = (string)fields["登记时间"];
                r.Db.Insert("TreatmentInfo", new Dictionary<string, object>
                {
                    { "隶属诊所", r.Clinic }, { "PatientID", id.ToString() }, { "DoctorID", Given(r, "主治医生编号") }, { "TreatNumber", "1" },
                    { "TreatDate", day }, { "TreatDateTime", day + DateTime.Now.ToString(" HH:mm:ss") }
                });
                return id.ToString();
            }
            if (fields["登记时间"] == null)
            {
                fields.Remove("登记时间");
            }
            int rows = r.Db.Update("患者", fields, "患者编号 = ? and 隶属诊所 = ?", r["患者编号"], r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("患者不存在");
        }

        /// <summary>
        /// Deletes the patient and its visits.
        /// </summary>
        [Action("Patient/Delete")]
        public static object Delete(Req r)
        {
            int rows = r.Db.Exec("delete from 患者 where 患者编号 = ? and 隶属诊所 = ?", r["患者编号"], r.Clinic);
            if (rows == 0)
            {
                return Reply.Fail("患者不存在");
            }
            r.Db.Exec("delete from TreatmentInfo where PatientID = ? and 隶属诊所 = ?", r["患者编号"], r.Clinic);
            return Reply.Ok();
        }

        /// <summary>
        /// Visits joined with their patient and doctor, newest first; DoctorId and the TreatDate range
        /// (both ends inclusive) narrow them when given.
        /// </summary>
        [Action("Patient/GetTreatmentInfo")]
        public static object GetTreatmentInfo(Req r)
        {
            return Reply.Table(r.Db.Query("select t.PatientID, " + PatientColumns + ", t.DoctorID, e.姓名 as 本次就诊医生, t.TreatDate, t.TreatDateTime,"
                + " t.TreatNumber, t.PrescriptionCost, t.DisposalCost, t.ID from TreatmentInfo t join 患者 p on p.患者编号 = t.PatientID and p.隶属诊所 = t.隶属诊所"
                + " left join 员工 e on e.ID = t.DoctorID where t.隶属诊所 = ? and (? is null or t.DoctorID = ?)"
                + " and (? is null or t.TreatDate >= ?) and (? is null or t.TreatDate <= ?) order by t.TreatDateTime desc, t.ID desc",
                r.Clinic, Given(r, "DoctorId"), Given(r, "DoctorId"), r.Day("StartDate"), r.Day("StartDate"), r.Day("EndDate"), r.Day("EndDate")));
        }

        /// <summary>
        /// ID "0" registers a visit of the posted patient (TreatDateTime: TreatDate at the current time);
        /// any other ID updates that visit, its time of day kept.
        /// </summary>
        [Action("Patient/InsertOrUpdateTodayTreatInfo")]
        public static object InsertOrUpdateTreatInfo(Req r)
        {
            string day = r.Day("TreatDate") ?? DateTime.Now.ToString("yyyy-MM-dd");
            Dictionary<string, object> fields = r.Fields("DoctorID", "TreatNumber", "DisposalCost", "PrescriptionCost");
            fields["TreatDate"] = day;
            if (!r.Has("ID") || r["ID"] == "0")
            {
                if ((long)r.Db.Scalar("select count(*) from 患者 where 患者编号 = ? and 隶属诊所 = ?", r["PatientID"], r.Clinic) == 0)
                {
                    return Reply.Fail("患者不存在");
                }
                fields["隶属诊所"] = r.Clinic;
                fields["PatientID"] = r["PatientID"];
                fields["TreatDateTime"] = day + DateTime.Now.ToString(" HH:mm:ss");
                return r.Db.Insert("TreatmentInfo", fields).ToString();
            }
            int rows = r.Db.Exec("update TreatmentInfo set TreatDateTime = ? || substr(TreatDateTime, 11) where ID = ? and 隶属诊所 = ?", day, r["ID"], r.Clinic);
            r.Db.Update("TreatmentInfo", fields, "ID = ? and 隶属诊所 = ?", r["ID"], r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("就诊信息不存在");
        }

        /// <summary>
        /// Deletes the visit of the given ID, or else every visit of the given PatientID.
        /// </summary>
        [Action("Patient/DeleteTodayTreatInfo")]
        public static object DeleteTreatInfo(Req r)
        {
            if (r.Has("ID"))
            {
                return r.Db.Exec("delete from TreatmentInfo where ID = ? and 隶属诊所 = ?", r["ID"], r.Clinic) > 0 ? Reply.Ok() : Reply.Fail("就诊信息不存在");
            }
            if (r.Has("PatientID"))
            {
                r.Db.Exec("delete from TreatmentInfo where PatientID = ? and 隶属诊所 = ?", r["PatientID"], r.Clinic);
                return Reply.Ok();
            }
            return Reply.Fail("请选择要删除的就诊信息");
        }

        /// <summary>
        /// The posted value, or null when it is empty ("not given").
        /// </summary>
        private static string Given(Req r, string key)
        {
            return r.Has(key) ? r[key] : null;
        }
    }
}
