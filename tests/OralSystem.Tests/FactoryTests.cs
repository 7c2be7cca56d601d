using System;
using System.Linq;
using OralSystem.Helpers;
using OralSystem.Models;
using Xunit;

namespace OralSystem.Tests
{
    [Collection("Server")]
    public class FactoryTests
    {
        /// <summary>
        /// Builds a line without an order; the caller sets FactoryEncode before inserting it.
        /// </summary>
        private static FactoryDetailModel Line(string teeth, string content, string colour)
        {
            return new FactoryDetailModel { TeethPositionEncode = teeth, Content = content, ColorNum = colour, Remark = "" };
        }

        [Fact]
        public void OrderWithLinesIsAddedEditedAndDeleted()
        {
            EmployeeModel doctor = PrescriptionTests.SignInWithPatient(3);
            FactoryInfoModel order = new FactoryInfoModel
            {
                Doctor = doctor, FactoryName = "工厂1", Consignee = "李四", ConsigneePhone = "13800000000", OrderEncode = "JG-01",
                ProcessingState = "未完工", PatientPrice = 800.5, FactoryPrice = 300, SendDate = new DateTime(2024, 3, 1), ProcessingDate = 7
            };
            order.FactoryEncode = FactoryHelper.InsertDataToDB_Info(order);
            Assert.False(string.IsNullOrEmpty(order.FactoryEncode));
            foreach (FactoryDetailModel line in new[] { Line("12", "烤瓷冠", "A2"), Line("13", "嵌体", "A3") })
            {
                line.FactoryEncode = order.FactoryEncode;
                Assert.True(FactoryHelper.InsertDataToDB_Detail(line));
            }
            // Orders are listed for the current patient only, so patient 4 sees none; patient 3 is
            // selected again for the reads below.
            PrescriptionTests.SelectPatient(4);
            Assert.Empty(FactoryHelper.GetDataListFromDB());
            PrescriptionTests.SelectPatient(3);

            FactoryInfoModel saved = FactoryHelper.GetDataListFromDB().Single();
            Assert.Equal(order.FactoryEncode, saved.FactoryEncode);
            Assert.Equal(new DateTime(2024, 3, 1), saved.SendDate);
            // The reply date is derived as SendDate plus ProcessingDate days: 2024-03-01 + 7 =
            // 2024-03-08.
            Assert.Equal(new DateTime(2024, 3, 8), saved.ReplyDate);
            Assert.Equal(7, saved.ProcessingDate);
            Assert.Equal(800.5, saved.PatientPrice);
            Assert.Equal("JG-01", saved.OrderEncode);
            Assert.Equal(doctor.ID, saved.Doctor.ID);
            Assert.False(string.IsNullOrEmpty(saved.InfoDateStr));
            Assert.Equal(new[] { "12:烤瓷冠:A2", "13:嵌体:A3" },
                FactoryHelper.GetDataListFromDB_Detail(saved.FactoryEncode).Select(l => l.TeethPositionEncode + ":" + l.Content + ":" + l.ColorNum));
            saved.DetailList = FactoryHelper.GetDataListFromDB_Detail(saved.FactoryEncode);
            Assert.Equal("嵌体", ((FactoryInfoModel)ReflectHelper.Copy(saved)).DetailList[1].Content);

            saved.ProcessingState = "已完工";
            saved.ProcessingDate = 10;
            Assert.True(FactoryHelper.UpdateDataToDB_Info(saved));
            // Lines have no update here: an edit deletes every line of the order and inserts the
            // new set.
            Assert.True(FactoryHelper.DeleteDataFromDB_detail(saved.FactoryEncode));
            FactoryDetailModel kept = Line("21", "全瓷冠", "B1");
            kept.FactoryEncode = saved.FactoryEncode;
            Assert.True(FactoryHelper.InsertDataToDB_Detail(kept));
            saved = FactoryHelper.GetDataListFromDB().Single();
            Assert.Equal("已完工", saved.ProcessingState);
            // ProcessingDate is now 10, so 2024-03-01 + 10 = 2024-03-11.
            Assert.Equal(new DateTime(2024, 3, 11), saved.ReplyDate);
            Assert.Equal("全瓷冠", FactoryHelper.GetDataListFromDB_Detail(saved.FactoryEncode).Single().Content);

            Assert.True(FactoryHelper.DeleteDataFromDB_Info(saved.FactoryEncode));
            // Lines are removed by their own call with the same FactoryEncode.
            Assert.True(FactoryHelper.DeleteDataFromDB_detail(saved.FactoryEncode));
            Assert.Empty(FactoryHelper.GetDataListFromDB());
            Assert.Empty(FactoryHelper.GetDataListFromDB_Detail(saved.FactoryEncode));

            // With the reply date cleared, the insert derives it again from SendDate and
            // ProcessingDate 7, giving 2024-03-08.
            order.ReplyDateStr = "";
            Assert.False(string.IsNullOrEmpty(FactoryHelper.InsertDataToDB_Info(order)));
            Assert.Equal(new DateTime(2024, 3, 8), FactoryHelper.GetDataListFromDB().Single().ReplyDate);
        }
    }
}
