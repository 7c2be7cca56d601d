/*
 * Tests case records and case templates. Cases are saved for the patient chosen with
 * Clinic.SelectPatient, and the case list depends on both the selected patient and the current
 * employee's viewing rights. Withdraw narrows those rights in memory to show this. The template
 * tests build the three-level tree of CaseTemplateConfigVM (first type, second type, template
 * name), select and edit nodes through its commands, and check what CaseTemplateConfigHelper saves
 * and reloads.
 */
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.ViewModels;
using Xunit;

namespace OralSystem.Tests
{
    [Collection("Server")]
    public class CaseTests
    {
        /// <summary>
        /// The nurse comes from GetInitSelectedEmployee, and it reads back with ID 0. CaseTime is
        /// fixed so the value read back can be compared exactly.
        /// </summary>
        private static CaseInfoModel NewCase(EmployeeModel doctor, string description)
        {
            return new CaseInfoModel
            {
                Doctor = doctor, Nurse = EmployeeHelper.GetInitSelectedEmployee(), TreatmentType = "初诊",
                CaseTime = "2024-03-05 09:30:00", Description = description, Diagnose = "龋齿", Remark = "首次"
            };
        }

        /// <summary>
        /// Only the current employee's in-memory rights change. ToList copies the matches first,
        /// because removing from an ObservableCollection while enumerating it throws.
        /// </summary>
        private static void Withdraw(string function)
        {
            ObservableCollection<AuthorityFunctionModel> rights = EmployeeHelper.CurrentEmployee.AuthorityList;
            foreach (AuthorityFunctionModel right in rights.Where(p => p.FunctionName == function).ToList())
            {
                rights.Remove(right);
            }
        }

        [Fact]
        public void CaseIsAddedToTheCurrentPatientListedAndUpdated()
        {
            Clinic.SignInNew();
            EmployeeModel doctor = EmployeeHelper.CurrentEmployee;
            Clinic.SelectPatient(1, "王一");
            Assert.True(CaseHelper.InsertDataToDB_Info(NewCase(doctor, "牙痛")));

            // A case saved for patient 1 is not listed for patient 2, so the list follows the
            // selected patient.
            Clinic.SelectPatient(2, "李二");
            Assert.Empty(CaseHelper.GetDataListFromDB());

            Clinic.SelectPatient(1, "王一");
            CaseInfoModel saved = Assert.Single(CaseHelper.GetDataListFromDB());
            Assert.Equal(new[] { "牙痛", "龋齿", "首次", "初诊", "2024-03-05 09:30:00", "王一" },
                new[] { saved.Description, saved.Diagnose, saved.Remark, saved.TreatmentType, saved.CaseTime, saved.PatientName });
            Assert.Equal(doctor.ID, saved.Doctor.ID);
            Assert.Equal(doctor.Name, saved.Doctor.Name);
            Assert.Equal(0, saved.Nurse.ID);

            saved.Description = "牙痛加重";
            saved.Remark = string.Empty;
            // The update keeps CaseEncode and CaseTime, and an emptied Remark reads back as empty
            // rather than keeping the old value.
            Assert.True(CaseHelper.UpdateDataToDB_Info(saved));
            CaseInfoModel updated = Assert.Single(CaseHelper.GetDataListFromDB());
            Assert.Equal(saved.CaseEncode, updated.CaseEncode);
            Assert.Equal("牙痛加重", updated.Description);
            Assert.Equal(string.Empty, updated.Remark);
            Assert.Equal("2024-03-05 09:30:00", updated.CaseTime);
        }

        [Fact]
        public void CaseListFollowsTheAllOrSpecifiedDoctorRights()
        {
            Clinic.SignInNew();
            EmployeeModel me = EmployeeHelper.CurrentEmployee;
            Clinic.SelectPatient(1, "王一");
            Assert.True(CaseHelper.InsertDataToDB_Info(NewCase(me, "本人")));
            // The second case belongs to a doctor ID that no employee uses (me.ID + 1000), so only
            // the all-cases right can list it.
            Assert.True(CaseHelper.InsertDataToDB_Info(NewCase(new EmployeeModel { ID = me.ID + 1000, Name = "他人" }, "他人")));
            Assert.Equal(2, CaseHelper.GetDataListFromDB().Count);

            Withdraw("查看所有的病例");
            // When only the specified-doctor right is left, ValidateQuery returns the current
            // employee's ID as text and the list shrinks to that doctor's case. With neither right
            // it returns "false" and nothing is listed.
            Assert.Equal(me.ID.ToString(), AuthorityHelper.ValidateQuery("查看所有的病例", "查看指定医生的病例"));
            Assert.Equal("本人", Assert.Single(CaseHelper.GetDataListFromDB()).Description);

            Withdraw("查看指定医生的病例");
            Assert.Equal("false", AuthorityHelper.ValidateQuery("查看所有的病例", "查看指定医生的病例"));
            Assert.Empty(CaseHelper.GetDataListFromDB());
        }

        /// <summary>
        /// Single throws when a level has no node or several nodes with that name, so each lookup
        /// also proves the name is unique at its level.
        /// </summary>
        private static CaseTemplateConfigModel Template(CaseTemplateConfigVM vm, string one, string two, string name)
        {
            return vm.TreeViewInfoList.Single(p => p.OneLevelName == one).TwoLevelTreeViewList.Single(p => p.TwoLevelName == two)
                .ThreeLevelTreeViewList.Single(p => p.TemplateName == name);
        }

        [Fact]
        public void TemplatesFormTheTreeAndASelectedOneFillsTheCase()
        {
            Clinic.SignInNew();
            // Four templates are saved, and two of them share 牙体/龋病. The tree must therefore show
            // 牙体 with two second levels (龋病, 牙髓病), 龋病 with two templates, and 牙周 second.
            foreach (string[] t in new[] { new[] { "牙体", "龋病", "浅龋" }, new[] { "牙周", "牙龈炎", "慢性" }, new[] { "牙体", "牙髓病", "急性" }, new[] { "牙体", "龋病", "深龋" } })
            {
                Assert.True(CaseTemplateConfigHelper.UpdateOrInsert(new CaseTemplateConfigModel { OneType = t[0], TwoType = t[1], TemplateName = t[2], Description = t[2] + "主诉" }));
            }

            CaseTemplateConfigVM vm = new CaseTemplateConfigVM();
            Assert.Equal(new[] { "牙体", "牙周" }, vm.TreeViewInfoList.Select(p => p.OneLevelName));
            Assert.True(vm.TreeViewInfoList[0].IsSelected);
            Assert.Equal(2, vm.TreeViewInfoList[0].TwoLevelTreeViewList.Count);
            CaseTemplateConfigModel deep = Template(vm, "牙体", "龋病", "深龋");
            Assert.Equal(2, vm.TreeViewInfoList[0].TwoLevelTreeViewList.Single(p => p.TwoLevelName == "龋病").ThreeLevelTreeViewList.Count);
            Assert.Equal("深龋主诉", deep.Description);

            object sent = null;
            object listener = new object();
            // The listener captures what is sent on the TemplateSelected token. It is unregistered
            // right after, so messages from later tests don't reach it.
            Messenger.Default.Register<object>(listener, AppMessageHelper.CaseMessageTypes.TemplateSelected, p => sent = p);
            vm.SelectedItemChangedCommand.Execute(deep);
            Messenger.Default.Unregister(listener);
            Assert.Same(deep, vm.CurrentInfoModel);
            Assert.Same(deep, sent);
            // Selecting a template sends it and makes it current without marking it changed.
            Assert.False(deep.IsChanged);

            // Selecting a first-level node leaves no current template.
            vm.SelectedItemChangedCommand.Execute(vm.TreeViewInfoList[1]);
            Assert.Null(vm.CurrentInfoModel);
        }

        [Fact]
        public void TemplatesAreAddedRenamedSavedAndDeleted()
        {
            Clinic.SignInNew();
            Assert.True(CaseTemplateConfigHelper.UpdateOrInsert(new CaseTemplateConfigModel { OneType = "牙体", TwoType = "龋病", TemplateName = "浅龋" }));
            CaseTemplateConfigVM vm = new CaseTemplateConfigVM();
            TwoLevelTreeView caries = vm.TreeViewInfoList[0].TwoLevelTreeViewList[0];

            // Each AddNextLevel call adds an unsaved template named 新增 with TemplateID 0. Only the
            // one picked here is saved later.
            vm.AddNextLevelCommand.Execute(caries);
            vm.AddNextLevelCommand.Execute(caries);
            CaseTemplateConfigModel added = caries.ThreeLevelTreeViewList.First(p => p.TemplateName == "新增");
            Assert.Equal(0, added.TemplateID);
            vm.SelectedItemChangedCommand.Execute(added);
            Assert.Same(added, vm.CurrentInfoModel);
            added.Diagnose = "深龋";
            // Renaming the second level marks its existing templates as changed, and saving
            // shallow stores it under the new name 龋齿.
            caries.TwoLevelName = "龋齿";
            CaseTemplateConfigModel shallow = Template(vm, "牙体", "龋齿", "浅龋");
            Assert.True(shallow.IsChanged);
            Assert.True(CaseTemplateConfigHelper.UpdateOrInsert(added));
            Assert.True(CaseTemplateConfigHelper.UpdateOrInsert(shallow));

            vm = new CaseTemplateConfigVM();
            // After reload, 牙体 is the only first level, and 龋齿 holds 2 templates: 浅龋 and the one
            // saved 新增. The second added node was never saved, so it is gone.
            Assert.Equal(2, vm.TreeViewInfoList.Single().TwoLevelTreeViewList.Single(p => p.TwoLevelName == "龋齿").ThreeLevelTreeViewList.Count);
            added = Template(vm, "牙体", "龋齿", "新增");
            Assert.Equal("深龋", added.Diagnose);

            // Deleting ID "0" still reports success.
            Assert.True(CaseTemplateConfigHelper.DeleteDataFromDB_Info("0"));
            Assert.True(CaseTemplateConfigHelper.DeleteDataFromDB_Info(added.TemplateID.ToString()));
            Assert.Equal("浅龋", CaseTemplateConfigHelper.GetDataListFromDB().Single().TemplateName);
        }
    }
}
