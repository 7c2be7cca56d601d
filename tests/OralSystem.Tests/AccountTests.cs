/*
 * Tests the account flow end to end: a new account asks for a validation number, registers, logs
 * in as director with the clinic's rights, logs out, changes its password, and the request
 * parameter list is rebuilt into a table. Login state lives in shared statics
 * (RequestHelper.Token, RequestHelper.HospitalNum, EmployeeHelper.CurrentEmployee), so each test
 * makes a fresh account through Clinic instead of relying on another test's login.
 */
using System.Linq;
using OralSystem.Helpers;
using OralSystem.Models;
using Xunit;

namespace OralSystem.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection run one at a time, which keeps the shared login statics
    /// from being changed by a parallel test.
    /// </summary>
    [Collection("Server")]
    public class AccountTests
    {
        [Fact]
        public void RegisteredDirectorLogsInWithEveryRight()
        {
            string account = Clinic.NewAccount();
            Assert.False(string.IsNullOrEmpty(MessageHelper.GetValidateNumber(account, "notPassword")));
            Assert.False(RegisterHelper.IsAccountExist(account));
            // Register returns the clinic number as a double; after login,
            // RequestHelper.HospitalNum must hold the same number as text.
            double clinic = Clinic.Register(account, "secret");
            Assert.True(RegisterHelper.IsAccountExist(account));

            Assert.NotNull(Clinic.LogIn(account, "secret"));
            Assert.Equal(clinic.ToString(), RequestHelper.HospitalNum);
            Assert.Equal("院长", EmployeeHelper.CurrentEmployee.Position);
            // A registered director gets at least 100 rights, which includes the rights
            // configuration right checked next.
            Assert.True(EmployeeHelper.CurrentEmployee.AuthorityList.Count >= 100);
            Assert.True(AuthorityHelper.ValidateAuthorityNoPrompt("配置权限管理"));
            Assert.Equal("测试诊所", HospitalHelper.GetInfoFromDB().Name);
        }

        [Fact]
        public void WrongPasswordGivesNull()
        {
            string account = Clinic.NewAccount();
            Clinic.Register(account, "secret");
            Assert.Null(LoginHelper.Login(account, "wrong"));
            // An unknown account gives null, the same as a wrong password.
            Assert.Null(LoginHelper.Login("nobody" + account, "secret"));
        }

        [Fact]
        public void ExitLetsTheAccountLogInAgain()
        {
            string account = Clinic.SignInNew();
            Assert.True(LoginHelper.Exit());
            Assert.NotNull(Clinic.LogIn(account, "secret"));
        }

        [Fact]
        public void NewPasswordLogsInAndTheOldOneDoesNot()
        {
            string account = Clinic.NewAccount();
            Clinic.Register(account, "secret");
            // The password change runs with an empty token, and the model carries the hashed
            // password rather than the plain text.
            RequestHelper.Token = string.Empty;
            Assert.True(EmployeeHelper.SetNewPassword(new EmployeeModel { Account = account, PassWord = EncryptedHelper.GetMD5("changed") }));
            Assert.Null(LoginHelper.Login(account, "secret"));
            Assert.NotNull(Clinic.LogIn(account, "changed"));
        }

        [Fact]
        public void PasswordHashIsUpperHexJoinedByHyphens()
        {
            // The expected hash is upper-case hex byte pairs joined by hyphens, the form passwords
            // are sent in.
            Assert.Equal("5E-BE-22-94-EC-D0-E0-F0-8E-AB-76-90-D2-A6-EE-69", EncryptedHelper.GetMD5("secret"));
        }

        [Fact]
        public void ParametersKeepTheLastValueOfARepeatedName()
        {
            // Names are trimmed, so " 姓名 " and "姓名" are one key and the later "b" wins. A null
            // value still keeps its key. An empty list converts to null, and converting empties
            // ParamList.
            RequestHelper.InitParamList();
            Assert.Null(RequestHelper.ChangeParamListToHashtable());
            RequestHelper.AddParamToList(" 姓名 ", "a");
            RequestHelper.AddParamToList("姓名", "b");
            RequestHelper.AddParamToList("备注", null);
            var table = RequestHelper.ChangeParamListToHashtable();
            Assert.Equal("b", table["姓名"]);
            Assert.True(table.ContainsKey("备注"));
            Assert.Empty(RequestHelper.ParamList);
        }
    }
}
