// Example of the so library: registers a clinic, signs in through 医生信息.登录, then adds, changes,
// lists and deletes a 设置参数 entry and a 患者信息 record, and makes one call without its required
// field. Prints every reply. Usage: mono so.example.exe [backend address]
using System;
using System.Collections;
using Newtonsoft.Json.Linq;

namespace so.example
{
    public static class Program
    {
        private static string token;

        public static void Main(string[] args)
        {
            ReqAndResHelper.Http = args.Length > 0 ? args[0] : "http://127.0.0.1:8020/";
            string account = "example" + DateTime.Now.ToString("HHmmssfff");
            Show("Register/InsertAccount", ReqAndResHelper.Request(new Hashtable { { "Account", account }, { "PassWord", "secret" }, { "Name", "示例医生" } }, "Register/InsertAccount"));
            JObject signedIn = Show("医生信息.登录", 医生信息.登录(new Hashtable { { "医生账号", account }, { "医生密码", "secret" } }));
            token = (string)signedIn["b"]["Token"];

            string id = (string)Show("设置参数.新增", 设置参数.新增(Form("类别", "职务", "参数名称", "主治医师")))["b"];
            Show("设置参数.修改", 设置参数.修改(Form("参数编号", id, "参数名称", "副主任医师")));
            Show("设置参数.获取dt", 设置参数.获取dt(Form("类别", "职务")));
            Show("设置参数.删除", 设置参数.删除(Form("参数编号", id)));

            string patient = (string)Show("患者信息.新增", 患者信息.新增(Form("患者姓名", "张三", "性别", "男")))["b"];
            Show("患者信息.修改", 患者信息.修改(Form("患者编号", patient, "手机号码", "13800000000")));
            Show("患者信息.获取dt", 患者信息.获取dt(Form("患者姓名", "张")));
            Show("患者信息.删除", 患者信息.删除(Form("患者编号", patient)));

            Show("患者信息.新增 without 患者姓名", 患者信息.新增(Form("性别", "女")));
        }

        private static Hashtable Form(params string[] pairs)
        {
            Hashtable form = new Hashtable { { "Token", token } };
            for (int i = 0; i < pairs.Length; i += 2)
            {
                form[pairs[i]] = pairs[i + 1];
            }
            return form;
        }

        private static JObject Show(string call, string reply)
        {
            Console.WriteLine(call + " -> " + reply);
            return JObject.Parse(reply);
        }
    }
}
