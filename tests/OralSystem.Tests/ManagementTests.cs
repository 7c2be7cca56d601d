/*
 * Integration tests for the clinic's management data, each run in a freshly signed-in clinic on
 * the shared server. They cover the clinic profile, roles and their function rights, employees and
 * their accounts, the lambda-built employee filter, disposal item types and items, and expense
 * types. Several tests build a role, create an employee with a new account and log in as that
 * employee, so later calls run under exactly that role's rights.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using OralSystem.Helpers;
using OralSystem.Models;
using Xunit;

namespace OralSystem.Tests
{
    [Collection("Server")]
    public class ManagementTests
    {
        [Fact]
        public void ClinicRemarkComesBackSurvivesTheNextSaveAndStaysClearedOnceCleared()
        {
            Clinic.SignInNew();
            HospitalModel clinic = HospitalHelper.GetInfoFromDB();
            // The remark and phone are set together here. The next save touches only the name, to
            // show that an untouched remark survives a later update.
            clinic.Remark = "周一休息";
            clinic.Phone = "13800000000";
            Assert.True(HospitalHelper.Update(clinic));

            clinic = HospitalHelper.GetInfoFromDB();
            Assert.Equal("周一休息", clinic.Remark);
            clinic.Name = "新名称";
            Assert.True(HospitalHelper.Update(clinic));

            clinic = HospitalHelper.GetInfoFromDB();
            Assert.Equal("新名称", clinic.Name);
            Assert.Equal("周一休息", clinic.Remark);
            // The address the fresh clinic was created with is still there after both updates.
            Assert.Equal("测试路1号", clinic.Address);

            // Clearing the fields to empty strings has to persist, rather than being treated as
            // "leave unchanged".
            clinic.Remark = "";
            clinic.Phone = "";
            Assert.True(HospitalHelper.Update(clinic));
            clinic = HospitalHelper.GetInfoFromDB();
            Assert.Equal(new[] { "", "", "新名称" }, new[] { clinic.Remark, clinic.Phone, clinic.Name });
        }

        [Fact]
        public void RoleSavedWithTwoFunctionsGivesItsEmployeeExactlyThoseRights()
        {
            Clinic.SignInNew();
            ObservableCollection<AuthorityFunctionModel> catalogue = AuthorityHelper.GetInfoFromDB_config();
            Assert.Contains(catalogue, f => f.FunctionType == "管理" && f.FunctionName == "查看支出信息");
            var role = new AuthorityRoleModel
            {
                RoleName = "会计",
                FunctionModelList = new ObservableCollection<AuthorityFunctionModel>(
                    catalogue.Where(f => f.FunctionName == "查看支出信息" || f.FunctionName == "编辑支出信息"))
            };
            Assert.True(AuthorityHelper.Update(role));

            // The new role is listed after the clinic's existing "院长" role, which holds the whole
            // function catalogue.
            Assert.Equal(new[] { "院长", "会计" }, AuthorityHelper.GetRoleListFromDB());
            ObservableCollection<AuthorityRoleModel> roles = AuthorityHelper.GetInfoFromDB();
            Assert.Equal(catalogue.Count, roles.Single(r => r.RoleName == "院长").FunctionModelList.Count);
            Assert.Equal(2, roles.Single(r => r.RoleName == "会计").FunctionModelList.Count);

            string account = Clinic.NewAccount();
            // The stored password is the MD5 of "pw", while LogIn is given the plain text.
            Assert.True(EmployeeHelper.InsertOrUpdate(new EmployeeModel { Name = "王会计", RoleName = "会计", Account = account, PassWord = EncryptedHelper.GetMD5("pw") }));
            Assert.NotNull(Clinic.LogIn(account, "pw"));
            // After logging in as the new employee, the current rights are exactly the role's two
            // functions, and any other function fails validation.
            Assert.Equal(new[] { "查看支出信息", "编辑支出信息" }, EmployeeHelper.CurrentEmployee.AuthorityList.Select(f => f.FunctionName));
            Assert.False(AuthorityHelper.ValidateAuthorityNoPrompt("查看员工信息"));
        }

        [Fact]
        public void ResavingARoleReplacesItsFunctions()
        {
            Clinic.SignInNew();
            ObservableCollection<AuthorityFunctionModel> catalogue = AuthorityHelper.GetInfoFromDB_config();
            var role = new AuthorityRoleModel { RoleName = "护士", FunctionModelList = new ObservableCollection<AuthorityFunctionModel>(catalogue.Take(3)) };
            Assert.True(AuthorityHelper.Update(role));
            // The second save sends one other function, and reading back must show only that one,
            // so a resave replaces the role's list rather than adding to it.
            role.FunctionModelList = new ObservableCollection<AuthorityFunctionModel>(catalogue.Skip(5).Take(1));
            Assert.True(AuthorityHelper.Update(role));

            Assert.Equal(new[] { catalogue[5].FunctionName }, AuthorityHelper.GetInfoFromDB_function("护士").Select(f => f.FunctionName));
        }

        [Fact]
        public void EmployeesAreInsertedFoundAndUpdated()
        {
            Clinic.SignInNew();
            Assert.True(EmployeeHelper.InsertOrUpdate(new EmployeeModel { Name = "李医生", Age = "30", Sex = "女", Phone = "13900000000", RoleName = "医生" }));
            Assert.True(EmployeeHelper.InsertOrUpdate(new EmployeeModel { Name = "赵护士", RoleName = "护士" }));

            // The lookup matches by part of the name. A freshly loaded employee is not marked as
            // changed, and its Position comes from the role it was saved with.
            EmployeeModel doctor = EmployeeHelper.GetInfoList("李").Single();
            Assert.NotEqual(0, doctor.ID);
            Assert.Equal("医生", doctor.Position);
            Assert.False(doctor.IsChanged);
            doctor.Phone = "13911111111";
            Assert.True(EmployeeHelper.InsertOrUpdate(doctor));

            ObservableCollection<EmployeeModel> all = EmployeeHelper.GetInfoList();
            // The clinic's existing employee and the two added ones make three.
            Assert.Equal(3, all.Count);
            Assert.Equal("13911111111", all.Single(e => e.Name == "李医生").Phone);
            // The doctor list opens with the "请选择" placeholder and leaves out the nurse.
            Assert.Equal(new[] { "请选择", "张医生", "李医生" }, EmployeeHelper.GetDoctorList(false).Select(e => e.Name));
        }

        [Fact]
        public void AUserWithOnlyTheAddRightAddsEmployeesButCannotEditThem()
        {
            Clinic.SignInNew();
            Assert.True(EmployeeHelper.InsertOrUpdate(new EmployeeModel { Name = "钱护士", RoleName = "护士" }));
            EmployeeModel nurse = EmployeeHelper.GetInfoList("钱护士").Single();
            var role = new AuthorityRoleModel { RoleName = "文员", FunctionModelList = new ObservableCollection<AuthorityFunctionModel>(
                AuthorityHelper.GetInfoFromDB_config().Where(f => f.FunctionName == "新增员工信息")) };
            Assert.True(AuthorityHelper.Update(role));
            string account = Clinic.NewAccount();
            Assert.True(EmployeeHelper.InsertOrUpdate(new EmployeeModel { Name = "孙文员", RoleName = "文员", Account = account, PassWord = EncryptedHelper.GetMD5("pw") }));
            // From here on the calls run as an employee whose only right is adding employees.
            Assert.NotNull(Clinic.LogIn(account, "pw"));

            Assert.True(EmployeeHelper.InsertOrUpdate(new EmployeeModel { Name = "周护士", RoleName = "护士" }));
            nurse.Phone = "13911111111";
            // Saving changes to an existing employee is refused for this user, and the call
            // returns false.
            Assert.False(EmployeeHelper.InsertOrUpdate(nurse));
        }

        [Fact]
        public void AnEmployeeFilterComparesWithGreaterAndLessThan()
        {
            // Each condition is property, value, operator and join word; the two are joined with
            // "and" into Age > 30 and Age <= 40.
            var filter = new LambdaHelper<EmployeeModel>().GetLambdaExpression(new List<string[]> { new[] { "Age", "30", ">", "and" }, new[] { "Age", "40", "<=", "and" } }).Compile();
            Assert.Equal(new[] { "35", "40" }, new[] { "25", "30", "35", "40", "45" }.Select(a => new EmployeeModel { Age = a }).Where(filter).Select(e => e.Age));
        }

        [Fact]
        public void ConfiguredAccountLogsInAndATakenAccountIsRefused()
        {
            // SignInNew returns the director's account, which is already taken, so assigning it to
            // the nurse is refused.
            string director = Clinic.SignInNew();
            Assert.True(EmployeeHelper.InsertOrUpdate(new EmployeeModel { Name = "钱护士", RoleName = "护士" }));
            var employee = (EmployeeModel)ReflectHelper.Copy(EmployeeHelper.GetInfoList("钱护士").Single());

            employee.Account = director;
            employee.PassWord = EncryptedHelper.GetMD5("pw");
            Assert.False(EmployeeHelper.InsertOrUpdate(employee));

            string account = Clinic.NewAccount();
            employee.Account = account;
            Assert.True(EmployeeHelper.InsertOrUpdate(employee));
            Assert.NotNull(Clinic.LogIn(account, "pw"));
            Assert.Equal("钱护士", EmployeeHelper.CurrentEmployee.Name);
        }

        [Fact]
        public void ItemsAreListedByTheirType()
        {
            Clinic.SignInNew();
            Assert.True(DisposalConfigHelper.UpdateOrInsert_type(new DisposalTypeModel { TypeName = "检查" }));
            Assert.True(DisposalConfigHelper.UpdateOrInsert_type(new DisposalTypeModel { TypeName = "治疗" }));
            // A type with an empty name is refused.
            Assert.False(DisposalConfigHelper.UpdateOrInsert_type(new DisposalTypeModel { TypeName = "" }));
            Assert.Equal(new[] { "检查", "治疗" }, DisposalConfigHelper.GetDataListFromDB_type().Select(t => t.TypeName));

            Assert.True(DisposalConfigHelper.UpdateOrInsert_config(new DisposalConfigModel { DisposalType = "检查", DisposalName = "拍片", DisposalPrice = 80.5, Unit = "次" }));
            Assert.True(DisposalConfigHelper.UpdateOrInsert_config(new DisposalConfigModel { DisposalType = "治疗", DisposalName = "补牙", DisposalPrice = 200, ChargeType = "治疗费" }));
            Assert.True(DisposalConfigHelper.UpdateOrInsert_config(new DisposalConfigModel { DisposalType = "治疗", DisposalName = "拔牙", DisposalPrice = 150 }));

            DisposalConfigModel xray = DisposalConfigHelper.GetDataListFromDB_config("检查").Single();
            Assert.Equal(80.5, xray.DisposalPrice);
            // An item saved without a charge type falls back to "默认类型".
            Assert.Equal("默认类型", xray.ChargeType);
            Assert.Equal(3, DisposalConfigHelper.GetDataListFromDB_config().Count);

            ObservableCollection<DisposalConfigModel> treatments = DisposalConfigHelper.GetDataListFromDB_config("治疗");
            Assert.Equal("治疗费", treatments.Single(i => i.DisposalName == "补牙").ChargeType);
            DisposalConfigModel extraction = treatments.Single(i => i.DisposalName == "拔牙");
            extraction.DisposalPrice = 180;
            Assert.True(DisposalConfigHelper.UpdateOrInsert_config(extraction));
            // After the price of 拔牙 is updated and 补牙 is deleted, the "治疗" type holds one item,
            // priced at 180.
            Assert.True(DisposalConfigHelper.DeleteDataFromDB_config(treatments.Single(i => i.DisposalName == "补牙")));
            Assert.Equal(180, DisposalConfigHelper.GetDataListFromDB_config("治疗").Single().DisposalPrice);
        }

        /// <summary>
        /// Listing expenses (ExpendHelper.QueryDataList_info) names MessageBox, so it cannot run here.
        /// </summary>
        [Fact]
        public void ExpenseTypesAreSavedAndExpensesTakeThem()
        {
            Clinic.SignInNew();
            Assert.True(ExpendHelper.InsertOrUpdate_expendType(new ExpendTypeModel { TypeName = "房租" }));
            // An expense type with an empty name is refused.
            Assert.False(ExpendHelper.InsertOrUpdate_expendType(new ExpendTypeModel { TypeName = "" }));
            ExpendTypeModel rent = ExpendHelper.QueryDataList_expendType().Single();
            rent.TypeName = "租金";
            Assert.True(ExpendHelper.InsertOrUpdate_expendType(rent));
            // Passing false adds the "请选择" placeholder in front of the saved types.
            Assert.Equal(new[] { "请选择", "租金" }, ExpendHelper.QueryDataList_expendType(false).Select(t => t.TypeName));

            // The signed-in director is the only cashier in a fresh clinic, and is taken as the
            // person responsible for the expense.
            EmployeeModel director = EmployeeHelper.GetCashierList(null).Single();
            Assert.True(ExpendHelper.InsertOrUpdate_info(new ExpendModel { Expend = 100, PayType = "现金", ExpendType = rent, ResponsiblePerson = director }));
        }
    }
}
