/*
 * Runs each resource class of the so library (设置参数, 医生职位, 患者等级, 门诊信息, 处置类型, 处置与收费, 药品信息, 患者信息,
 * 医生信息 and others) against the shared in-process server, most tests signing in a new clinic first
 * so no earlier test's data shows. Every call goes through the private helpers at the end: Form
 * turns name/value pairs into a form that carries the current RequestHelper.Token, the call
 * answers a JSON reply, Ok or Refused checks its "a" flag ("1" success, "0" refusal) and hands
 * back "b", and Table or Record parse that "b" further. A test that calls SignInNew twice goes on
 * as the second clinic, because the token lives in a static field.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using OralSystem.Helpers;
using OralSystem.Models;
using Xunit;

namespace OralSystem.Tests
{
    /// <summary>
    /// The so library's resource classes against the stand-in, posting what the old screens post.
    /// </summary>
    [Collection("Server")]
    public class SoLibraryTests
    {
        [Fact]
        public void ParametersOfACategoryAreAddedListedChangedAndDeleted()
        {
            Clinic.SignInNew();
            // A successful 新增 answers the new record's number in "b"; it is kept to check the
            // lists and to edit and delete that record later.
            string doctor = Ok(so.设置参数.新增, "类别", "职务", "参数名称", "主治医师");
            Ok(so.设置参数.新增, "类别", "会员等级", "参数名称", "金卡");
            string nurse = Ok(so.医生职位.新增, "职务名称", "护士");
            // A refusal's message is compared as text, so the server's wording is part of what
            // these tests check.
            Assert.Equal("参数名称不能为空", Refused(so.设置参数.新增, "类别", "职务"));

            // 下拉 answers only the number and name columns and only rows of the asked 类别, so the
            // 会员等级 row is left out; the 医生职位 row lands in the same 职务 category and follows 主治医师 in
            // insertion order.
            DataTable choices = Table(so.设置参数.下拉, "类别", "职务");
            Assert.Equal(new[] { "参数编号", "参数名称" }, choices.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { doctor, nurse }, choices.Rows.Cast<DataRow>().Select(r => r["参数编号"].ToString()));
            // 医生职位.获取 and 患者等级.下拉 read the same parameter rows under their own column names, 职务名称
            // and 等级名称.
            Assert.Equal(new[] { "主治医师", "护士" }, Table(so.医生职位.获取).Rows.Cast<DataRow>().Select(r => r["职务名称"].ToString()));
            Assert.Equal(new[] { "金卡" }, Table(so.患者等级.下拉).Rows.Cast<DataRow>().Select(r => r["等级名称"].ToString()));

            Hashtable parameter = Record(so.设置参数.获取ht, "参数编号", doctor);
            Assert.Equal("职务", parameter["类别"]);
            Assert.Equal("主治医师", parameter["参数名称"]);

            Ok(so.设置参数.修改, "参数编号", doctor, "参数名称", "副主任医师");
            // Each resource deletes only within its own category: 患者等级 cannot delete the 职务 row by
            // its number, while 医生职位 can.
            Assert.Equal("记录不存在", Refused(so.患者等级.删除, "等级编号", nurse));
            Ok(so.医生职位.删除, "职务编号", nurse);
            Assert.Equal(new[] { "副主任医师" }, Table(so.设置参数.获取dt, "类别", "职务").Rows.Cast<DataRow>().Select(r => r["参数名称"].ToString()));

            // A second clinic sees none of the first clinic's parameters and cannot delete them by
            // number, so rows are scoped by the clinic of the token.
            Clinic.SignInNew();
            Assert.Empty(Table(so.设置参数.下拉, "类别", "职务").Rows);
            Assert.Equal("记录不存在", Refused(so.设置参数.删除, "参数编号", doctor));
        }

        [Fact]
        public void ClinicInfoIsTheClinicOfTheToken()
        {
            Clinic.SignInNew();
            // No pairs are posted: the clinic is taken from the token, so its 门诊编号 equals the
            // HospitalNum kept at sign-in.
            Hashtable clinic = Record(so.门诊信息.获取);
            Assert.Equal(RequestHelper.HospitalNum, clinic["门诊编号"]);
            Assert.Equal("测试诊所", clinic["门诊名称"]);

            // Fields not posted keep their value, which is why 门诊名称 is still the registered name
            // after this change.
            Ok(so.门诊信息.修改, "门诊编号", RequestHelper.HospitalNum, "联系电话", "020-1234", "QQ号", "10001");
            clinic = Record(so.门诊信息.获取);
            Assert.Equal("020-1234", clinic["联系电话"]);
            Assert.Equal("测试诊所", clinic["门诊名称"]);

            Assert.Equal("门诊名称不能为空", Refused(so.门诊信息.新增, "联系人", "钱"));
            // Adding another clinic works and gives a larger number, but with this token that
            // clinic can be neither changed nor deleted.
            string other = Ok(so.门诊信息.新增, "门诊名称", "分诊所");
            Assert.True(int.Parse(other) > int.Parse(RequestHelper.HospitalNum));
            Assert.Equal("记录不存在", Refused(so.门诊信息.修改, "门诊编号", other, "联系人", "钱"));
            Assert.Equal("记录不存在", Refused(so.门诊信息.删除, "门诊编号", other));

            // The token's own clinic can be deleted; after that 获取 for the same token is refused.
            Ok(so.门诊信息.删除, "门诊编号", RequestHelper.HospitalNum);
            Assert.Equal("记录不存在", Refused(so.门诊信息.获取));
        }

        [Fact]
        public void DisposalsAndTheirTypesAreSharedWithTheManagementTab()
        {
            Clinic.SignInNew();
            string scaling = Ok(so.处置类型.新增, "类型名称", "洁牙");
            Ok(so.处置类型.新增, "类型名称", "补牙");
            Assert.Equal(new[] { "类型编号", "类型名称" }, Table(so.处置类型.获取).Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // 获取str joins the type names with commas in insertion order.
            Assert.Equal("洁牙,补牙", Ok(so.处置类型.获取str));

            string item = Ok(so.处置与收费.新增, "处置代码", "J01", "处置类型", "洁牙", "处置名称", "超声洁牙", "费用类型", "治疗费", "计费方式", "按次", "价格", "200", "单位", "次");
            // DisposalConfigHelper writes to the same rows as so.处置与收费, so this adds the second
            // item of the day.
            Assert.True(DisposalConfigHelper.UpdateOrInsert_config(new DisposalConfigModel { DisposalType = "补牙", DisposalName = "树脂补牙", DisposalPrice = 300 }));
            Assert.Equal("处置名称不能为空", Refused(so.处置与收费.新增, "处置类型", "补牙"));

            // An empty 处置名称 sets no name filter; the type filter alone leaves the one 洁牙 item.
            DataRow row = Table(so.处置与收费.获取, "处置类型", "洁牙", "处置名称", "").Rows.Cast<DataRow>().Single();
            Assert.Equal(item, row["处置编号"]);
            Assert.Equal("按次", row["计费方式"]);
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            // Both items were made today, so a range of today to today holds both and a range
            // starting tomorrow holds none.
            Assert.Equal(2, Table(so.处置与收费.获取, "处置日期1", today, "处置日期2", today).Rows.Count);
            Assert.Empty(Table(so.处置与收费.获取, "处置日期1", DateTime.Today.AddDays(1).ToString("yyyy-MM-dd")).Rows);

            // Renaming a type carries over to its items: the record then reads 洁治 and
            // DisposalConfigHelper finds the item under the new name with the new price.
            Ok(so.处置类型.修改, "类型编号", scaling, "类型名称", "洁治");
            Ok(so.处置与收费.修改, "处置编号", item, "价格", "260", "计费方式", "按牙");
            Hashtable record = Record(so.处置与收费.获取ht, "处置编号", item);
            Assert.Equal("洁治", record["处置类型"]);
            Assert.Equal("260", record["价格"]);
            Assert.Equal("按牙", record["计费方式"]);
            Assert.Equal("J01", record["处置代码"]);
            Assert.Equal(260, DisposalConfigHelper.GetDataListFromDB_config("洁治").Single().DisposalPrice);

            Ok(so.处置与收费.删除, "处置编号", item);
            Assert.Equal("记录不存在", Refused(so.处置与收费.获取ht, "处置编号", item));
            Ok(so.处置类型.删除, "类型编号", scaling);
            // With 洁牙 renamed and then deleted, only 补牙 is left in the joined list.
            Assert.Equal("补牙", Ok(so.处置类型.获取str));
        }

        [Fact]
        public void MedicinesAreTheWarehouseGoodsAndTheirStockIsEntriesLessOuts()
        {
            Clinic.SignInNew();
            Assert.Equal("药品名称不能为空", Refused(so.药品信息.新增, "分类名称", "西药"));
            string id = Ok(so.药品信息.新增, "分类名称", "西药", "药品代码", "AMX", "药品名称", "阿莫西林", "规格型号", "0.25g*24", "默认售价", "18.5", "单位", "盒");
            // GoodsConfigHelper writes to the same goods rows as so.药品信息, and reading 西药 through
            // it finds the medicine added through so.
            Assert.True(GoodsConfigHelper.InsertOrUpdate_config(new GoodsConfigModel { ModelType = "中药", ModelName = "板蓝根" }));
            Assert.Equal("阿莫西林", GoodsConfigHelper.GetDataListFromDB_config("西药").Single().ModelName);

            // 药品名称 matches a part of the name ("莫西" in "阿莫西林"), and empty riqi bounds set no date
            // filter.
            DataRow row = Table(so.药品信息.获取dt, "分类名称", "西药", "药品名称", "莫西", "riqi1", "", "riqi2", "").Rows.Cast<DataRow>().Single();
            Assert.Equal(id, row["药品编号"]);
            Assert.Equal("AMX", row["药品代码"]);
            // Fields not posted, such as 规格型号, keep their value.
            Ok(so.药品信息.修改, "药品编号", id, "默认售价", "20", "药品代码", "AMX2");
            Hashtable medicine = Record(so.药品信息.获取ht, "药品编号", id);
            Assert.Equal("20", medicine["默认售价"]);
            Assert.Equal("AMX2", medicine["药品代码"]);
            Assert.Equal("0.25g*24", medicine["规格型号"]);

            // An entry of 10 for 150 and an out of 3 give a stock of 10 − 3 = 7 and a purchase
            // unit price of 150 / 10 = 15; ID 0 makes a new record.
            Post("EntryRecord/InsertOrUpdate", "ID", "0", "物品ID", id, "批次", "B1", "数量", "10", "总金额", "150");
            Post("OutRecord/InsertOrUpdate", "ID", "0", "物品ID", id, "批次", "B1", "数量", "3", "总金额", "0");
            DataRow stock = Table(so.药品库存信息.获取dt, "药品编号", id).Rows.Cast<DataRow>().Single();
            Assert.Equal("阿莫西林", stock["库存名称"]);
            Assert.Equal("7", stock["库存数量"]);
            Assert.Equal("15", stock["采购单价"]);

            Ok(so.药品信息.删除, "药品编号", id);
            Assert.Equal(new[] { "板蓝根" }, Table(so.药品信息.获取dt, "riqi1", DateTime.Today.ToString("yyyy-MM-dd"), "riqi2", "").Rows.Cast<DataRow>().Select(r => r["药品名称"].ToString()));
        }

        [Fact]
        public void PatientsAreThePatientTableAndTheirDisposalRecordsThePatientsDisposals()
        {
            Clinic.SignInNew();
            // 获取病例编号 previews the number the next 新增 answers.
            string next = Ok(so.患者信息.获取病例编号);
            string id = Ok(so.患者信息.新增, "患者姓名", "李四", "性别", "男", "手机号码", "13900000000");
            Assert.Equal(next, id);
            Assert.Equal("患者姓名不能为空", Refused(so.患者信息.新增, "性别", "女"));

            // 修改等级 sets the member level, number and card apart from 修改; the record read below
            // shows both kept.
            Ok(so.患者信息.修改等级, "患者编号", id, "会员等级编号", "1", "会员等级", "金卡", "会员卡号", "VIP001");
            // Values with &, =, + and % come back unchanged, both through so.患者信息.修改 and through a
            // raw post to the path, so the request encoding carries them intact.
            Ok(so.患者信息.修改, "患者编号", id, "手机号码", "13911111111", "联系地址", "A&B=C+D");
            Post("患者信息/修改", "患者编号", id, "过敏史", "青霉素&头孢=1+2%");
            Hashtable patient = Record(so.患者信息.获取ht, "患者编号", id);
            Assert.Equal("A&B=C+D", patient["联系地址"]);
            Assert.Equal("青霉素&头孢=1+2%", patient["过敏史"]);
            Assert.Equal("金卡", patient["会员等级"]);
            Assert.Equal("VIP001", patient["会员卡号"]);
            Assert.Equal("13911111111", patient["手机号码"]);
            // 登记时间 is not posted; the server stamps today's date.
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), patient["登记时间"]);
            Assert.Equal("李四", Ok(so.患者信息.获取患者姓名, "患者编号", id));
            // A name search for "李" matches by part of the name; PatientHelper then lists the same
            // patient.
            Assert.Equal(id, Table(so.患者信息.获取dt, "患者姓名", "李").Rows.Cast<DataRow>().Single()["患者编号"]);
            Assert.Contains(PatientHelper.GetPatientListFromDB(), p => p.BaseInfo.Name == "李四");

            string item = Ok(so.处置与收费.新增, "处置名称", "拔牙", "价格", "100");
            // A record needs both an existing disposal and an existing patient; each missing side
            // gets its own message.
            Assert.Equal("处置不存在", Refused(so.患者与处置记录.新增, "患者编号", id, "处置编号", "0"));
            Assert.Equal("患者不存在", Refused(so.患者与处置记录.新增, "患者编号", "0", "处置编号", item));
            // 数量 2 at a price of 100 gives the 处置总价 of 200 read below.
            string record = Ok(so.患者与处置记录.新增, "患者编号", id, "处置编号", item, "数量", "2");
            DataRow done = Table(form => so.ReqAndResHelper.Request(form, "DisposalInfo/GetDataInDataTable"), "患者ID", id).Rows.Cast<DataRow>().Single();
            Assert.Equal(record, done["处置记录ID"]);
            Assert.Equal("拔牙", done["处置名称"]);
            Assert.Equal("200", done["处置总价"]);
            // DisposalRecordHelper lists the records of PatientHelper.CurrentPatient, so the
            // patient is selected first; the new record is still 未收费.
            Clinic.SelectPatient(double.Parse(id));
            Assert.Equal(record, DisposalRecordHelper.GetDataListFromDB().Single(d => d.ChargeState == "未收费").DisposalNum.ToString());

            Ok(so.患者信息.删除, "患者编号", id);
            Assert.Equal("记录不存在", Refused(so.患者信息.获取患者姓名, "患者编号", id));
        }

        [Fact]
        public void DoctorsAreTheEmployeesAndSignInWithTheirAccount()
        {
            Clinic.SignInNew();
            string account = Clinic.NewAccount();
            string id = Ok(so.医生信息.新增, "医生姓名", "赵医生", "职位", "医师", "性别", "女", "医生账号", account, "医生密码", "pw", "门诊编号", "1");
            // Accounts are unique: a second doctor with the same 医生账号 is refused.
            Assert.Equal("账号已存在", Refused(so.医生信息.新增, "医生姓名", "钱医生", "医生账号", account));

            DataTable doctors = Table(so.医生信息.获取医生dt, "医生姓名", "赵");
            Assert.Equal(id, doctors.Rows.Cast<DataRow>().Single()["医生编号"]);
            // The list leaves out the password column, while 获取医生ht below answers it.
            Assert.False(doctors.Columns.Contains("医生密码"));
            DataTable choices = Table(so.医生信息.下拉);
            Assert.Equal(new[] { "医生编号", "医生姓名" }, choices.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // Two choices: the director made at registration and the new doctor.
            Assert.Equal(2, choices.Rows.Count);

            Ok(so.医生信息.修改, "医生编号", id, "联系电话", "13700000000");
            Hashtable doctor = Record(so.医生信息.获取医生ht, "医生编号", id);
            Assert.Equal("13700000000", doctor["联系电话"]);
            Assert.Equal(account, doctor["医生账号"]);
            Assert.Equal("pw", doctor["医生密码"]);

            // 登录 takes its Hashtable without a token; its "b" is itself a JSON string of the user,
            // parsed a second time below.
            Hashtable signedIn = Reply(so.医生信息.登录(new Hashtable { { "医生账号", account }, { "医生密码", "pw" } }));
            Assert.Equal("1", signedIn["a"]);
            Hashtable user = RequestHelper.StringToHashtable(signedIn["b"].ToString());
            Assert.Equal(RequestHelper.HospitalNum, user["隶属诊所"]);
            Assert.Equal("医师", user["职位"]);
            Assert.False(string.IsNullOrEmpty((string)user["Token"]));
            Assert.Equal("0", Reply(so.医生信息.登录(new Hashtable { { "医生账号", account }, { "医生密码", "wrong" } }))["a"]);

            // The signed-in director cannot be deleted; after deleting the new doctor one choice
            // is left.
            Assert.Equal("无法删除当前登录的账号", Refused(so.医生信息.删除, "医生编号", EmployeeHelper.CurrentEmployee.ID.ToString()));
            Ok(so.医生信息.删除, "医生编号", id);
            Assert.Equal(1, Table(so.医生信息.下拉).Rows.Count);
        }

        [Fact]
        public void PostAnswersANetworkFailureWhenTheBackendIsDown()
        {
            // The listener is stopped once a free port is known, so nothing answers there and both
            // post paths must fail to connect.
            string http = so.ReqAndResHelper.Http;
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            try
            {
                so.ReqAndResHelper.Http = "http://127.0.0.1:" + port + "/";
                // Both m.post, which takes a query string, and ReqAndResHelper.Request answer "a"
                // of "0" with 网络异常 instead of throwing.
                Hashtable reply = Reply(so.m.post("&Token=x", "设置参数/获取dt"));
                Assert.Equal("0", reply["a"]);
                Assert.Equal("网络异常", reply["b"]);
                Assert.Equal("网络异常", Reply(so.ReqAndResHelper.Request(new Hashtable { { "Token", "x" } }, "设置参数/获取dt"))["b"]);
            }
            finally
            {
                // Http is static and shared by every test, so it is put back even when an
                // assertion fails.
                so.ReqAndResHelper.Http = http;
            }
        }

        /// <summary>
        /// The token goes in first, then each name/value pair in order; a repeated name keeps its
        /// last value, and an odd count of pairs throws at pairs[i + 1].
        /// </summary>
        private static Hashtable Form(string[] pairs)
        {
            Hashtable form = new Hashtable { { "Token", RequestHelper.Token } };
            for (int i = 0; i < pairs.Length; i += 2)
            {
                form[pairs[i]] = pairs[i + 1];
            }
            return form;
        }

        private static Hashtable Reply(string json)
        {
            return RequestHelper.StringToHashtable(json);
        }

        private static string Ok(Func<Hashtable, string> call, params string[] pairs)
        {
            Hashtable reply = Reply(call(Form(pairs)));
            // The server's "b" is the assertion message, so a refusal explains itself in the test
            // output.
            Assert.True("1" == (string)reply["a"], reply["b"]?.ToString());
            return reply["b"].ToString();
        }

        private static string Refused(Func<Hashtable, string> call, params string[] pairs)
        {
            Hashtable reply = Reply(call(Form(pairs)));
            Assert.Equal("0", reply["a"]);
            return reply["b"].ToString();
        }

        /// <summary>
        /// The reply must be a success; its "b" holds the table as JSON.
        /// </summary>
        private static DataTable Table(Func<Hashtable, string> call, params string[] pairs)
        {
            return RequestHelper.StringToDataTable(Ok(call, pairs));
        }

        private static Hashtable Record(Func<Hashtable, string> call, params string[] pairs)
        {
            return RequestHelper.StringToHashtable(Ok(call, pairs));
        }

        /// <summary>
        /// For paths with no so method; the reply must still be a success.
        /// </summary>
        private static void Post(string path, params string[] pairs)
        {
            Ok(form => so.ReqAndResHelper.Request(form, path), pairs);
        }
    }
}
