// Part of the backend stand-in (see Program.cs): the patients' cases (CaseInfo) and the clinic's
// case templates (CaseTemplate).
using System.Collections.Generic;
using System.Linq;

namespace OralServer
{
    public static class Case
    {
        public const string Schema = @"
create table if not exists CaseInfo (病例序号 integer primary key autoincrement, 隶属诊所 text, 患者编号 text, 主诉 text, 现病史 text, 既往史 text, 检查 text, 辅助检查 text, 诊断 text, 治疗方案 text, 治疗 text, 医嘱 text, 备注 text, 就诊类型 text, 登记时间 text, 检查医生 text, 检查医生ID text, 护士 text, 护士ID text);
create table if not exists CaseTemplate (模板ID integer primary key autoincrement, 隶属诊所 text, 一级类型 text, 二级类型 text, 模板名称 text, 主诉 text, 现病史 text, 既往史 text, 检查 text, 辅助检查 text, 诊断 text, 治疗方案 text, 治疗 text, 医嘱 text, 备注 text);";

        private static readonly string[] CaseText = { "主诉", "现病史", "既往史", "检查", "辅助检查", "诊断", "治疗方案", "治疗", "医嘱", "备注", "就诊类型", "检查医生", "检查医生ID", "护士", "护士ID" };

        private static readonly string[] TemplateText = { "一级类型", "二级类型", "模板名称", "主诉", "现病史", "既往史", "检查", "辅助检查", "诊断", "治疗方案", "治疗", "医嘱", "备注" };

        /// <summary>
        /// The posted values among the keys, empty ones included (a cleared field is stored cleared).
        /// </summary>
        private static Dictionary<string, object> Posted(Req r, IEnumerable<string> keys)
        {
            return keys.Where(k => r[k] != null).ToDictionary(k => k, k => (object)r[k]);
        }

        /// <summary>
        /// The cases of a patient, of one examining doctor when 检查医生ID is given; the IDs are never empty.
        /// </summary>
        [Action("CaseInfo/GetInfosDT")]
        public static object GetCases(Req r)
        {
            string sql = "select 病例序号, 主诉, 现病史, 既往史, 检查, 辅助检查, 诊断, 治疗方案, 治疗, 医嘱, 备注, 就诊类型, 登记时间, 检查医生, "
                + "coalesce(nullif(检查医生ID, ''), '0') as 检查医生ID, 护士, coalesce(nullif(护士ID, ''), '0') as 护士ID "
                + "from CaseInfo where 隶属诊所 = ? and 患者编号 = ?";
            List<object> args = new List<object> { r.Clinic, r["患者编号"] };
            if (r.Has("检查医生ID"))
            {
                sql += " and 检查医生ID = ?";
                args.Add(r["检查医生ID"]);
            }
            return Reply.Table(r.Db.Query(sql + " order by 登记时间, 病例序号", args.ToArray()));
        }

        [Action("CaseInfo/Insert")]
        public static object InsertCase(Req r)
        {
            Dictionary<string, object> row = Posted(r, CaseText);
            row["隶属诊所"] = r.Clinic;
            row["患者编号"] = r["患者编号"];
            row["登记时间"] = r.Date("登记时间");
            return r.Db.Insert("CaseInfo", row).ToString();
        }

        [Action("CaseInfo/Update")]
        public static object UpdateCase(Req r)
        {
            int rows = r.Db.Update("CaseInfo", Posted(r, CaseText), "病例序号 = ? and 隶属诊所 = ?", r["病例序号"], r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("病例不存在");
        }

        [Action("CaseInfo/Delete")]
        public static object DeleteCase(Req r)
        {
            int rows = r.Db.Exec("delete from CaseInfo where 病例序号 = ? and 隶属诊所 = ?", r["病例序号"], r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("病例不存在");
        }

        /// <summary>
        /// Every template of the clinic, in tree order (一级类型, 二级类型, then as added).
        /// </summary>
        [Action("CaseTemplate/GetInfosDT")]
        public static object GetTemplates(Req r)
        {
            return Reply.Table(r.Db.Query("select 模板ID, " + string.Join(", ", TemplateText)
                + " from CaseTemplate where 隶属诊所 = ? order by 一级类型, 二级类型, 模板ID", r.Clinic));
        }

        [Action("CaseTemplate/Insert")]
        public static object InsertTemplate(Req r)
        {
            Dictionary<string, object> row = Posted(r, TemplateText);
            row["隶属诊所"] = r.Clinic;
            return r.Db.Insert("CaseTemplate", row).ToString();
        }

        [Action("CaseTemplate/Update")]
        public static object UpdateTemplate(Req r)
        {
            int rows = r.Db.Update("CaseTemplate", Posted(r, TemplateText), "模板ID = ? and 隶属诊所 = ?", r["模板ID"], r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("模板不存在");
        }

        /// <summary>
        /// 模板ID 0 (a template added in the tree) or one the clinic does not have is inserted.
        /// </summary>
        [Action("CaseTemplate/InsertOrUpdate")]
        public static object SaveTemplate(Req r)
        {
            if ((long)r.Db.Scalar("select count(*) from CaseTemplate where 模板ID = ? and 隶属诊所 = ?", r["模板ID"], r.Clinic) == 0)
            {
                return InsertTemplate(r);
            }
            return UpdateTemplate(r);
        }

        /// <summary>
        /// 模板ID 0 is a template never saved: nothing to delete.
        /// </summary>
        [Action("CaseTemplate/Delete")]
        public static object DeleteTemplate(Req r)
        {
            if (r["模板ID"] == "0")
            {
                return Reply.Ok();
            }
            int rows = r.Db.Exec("delete from CaseTemplate where 模板ID = ? and 隶属诊所 = ?", r["模板ID"], r.Clinic);
            return rows > 0 ? Reply.Ok() : Reply.Fail("模板不存在");
        }
    }
}
