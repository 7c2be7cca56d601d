/*
 * Exercises the warehouse tab: goods types and goods through GoodsConfigHelper, suppliers through
 * ProviderConfigHelper, and entries, outs, stock counts and the stock and record queries by
 * posting the forms the record helpers build. Post fills RequestHelper's parameter list (token
 * first, then the pairs) and answers the parsed reply; Rows also requires "a" of "1" and parses
 * "b" into rows. Entry, Out and Stock rebuild the forms of those helpers, and stock is checked as
 * entries less outs for each goods and batch, scoped to the clinic of the token.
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
    /// The warehouse tab. GoodsConfigHelper and ProviderConfigHelper run as they are; the record
    /// helpers (EntryRecordHelper, OutRecordHelper, CurrentInventoryHelper, WareHouseCheckHelper)
    /// cannot load under Mono (BaseRecordModel holds a SolidColorBrush), so their forms are posted
    /// here the way they build them.
    /// </summary>
    [Collection("Server")]
    public class WarehouseTests
    {
        /// <summary>
        /// Taken once for the class; stored times are checked to start with it.
        /// </summary>
        private static string today = DateTime.Now.ToString("yyyy-MM-dd");

        private static Hashtable Post(string action, params string[] pairs)
        {
            // The list is reset before each form so no pairs of the last request remain.
            RequestHelper.InitParamList();
            RequestHelper.AddParamToList("Token", RequestHelper.Token);
            for (int i = 0; i < pairs.Length; i += 2)
            {
                RequestHelper.AddParamToList(pairs[i], pairs[i + 1]);
            }
            return RequestHelper.StringToHashtable(so.ReqAndResHelper.Request(RequestHelper.ChangeParamListToHashtable(), action));
        }

        private static DataRow[] Rows(string action, params string[] pairs)
        {
            Hashtable reply = Post(action, pairs);
            Assert.Equal("1", reply["a"].ToString());
            return RequestHelper.StringToDataTable(reply["b"].ToString()).Rows.Cast<DataRow>().ToArray();
        }

        private static GoodsConfigModel NewGoods(string type, string name, int alertCount, double price = 2.5)
        {
            Assert.True(GoodsConfigHelper.InsertOrUpdate_config(new GoodsConfigModel
            {
                ModelType = type, ModelName = name, ModelPrice = price, AlertCount = alertCount, ModelUnit = "盒", Specifications = "10片"
            }));
            // InsertOrUpdate_config answers only success, so the saved goods, with its ModelID, is
            // read back by type and name.
            return GoodsConfigHelper.GetDataListFromDB_config(type).Single(g => g.ModelName == name);
        }

        // The form of EntryRecordHelper.InsertOrUpdate (the new-entry screen sends ID 0 and no time).
        private static void Entry(GoodsConfigModel goods, string batch, string validity, int count, string code = "R1", string provider = "0", string time = "")
        {
            // ID 0 makes a new entry; an empty 入库时间 lets the server stamp the current time, while
            // a given time is kept. The total is count times price, 10 × 2.5 = 25.
            Assert.Equal("1", Post("EntryRecord/InsertOrUpdate", "物品ID", goods.ModelID.ToString(), "批次", batch, "有效期", validity, "供应商", provider,
                "ID", "0", "入库单号", code, "入库时间", time, "数量", count.ToString(), "总金额", (count * goods.ModelPrice).ToString(),
                "库管员", "张医生", "备注", null)["a"].ToString());
        }

        private static void Out(GoodsConfigModel goods, string batch, string validity, int count, string receiver = "张医生", string type = "库房出货")
        {
            // Outs post a total of 0; 领用人 and 领用类型 are what the out query filters by.
            Assert.Equal("1", Post("OutRecord/InsertOrUpdate", "物品ID", goods.ModelID.ToString(), "批次", batch, "有效期", validity, "ID", "0",
                "出库单号", "C1", "出库时间", "", "领用人", receiver, "数量", count.ToString(), "总金额", "0", "领用类型", type,
                "库管员", "张医生", "备注", null)["a"].ToString());
        }

        // The form of CurrentInventoryHelper.GetDataListFromDB.
        private static DataRow[] Stock(string name = null, string type = null, string validity = null, bool zero = false)
        {
            var pairs = new System.Collections.Generic.List<string>();
            if (zero) { pairs.AddRange(new[] { "数量", "0" }); }
            if (validity != null) { pairs.AddRange(new[] { "有效期", validity }); }
            // The name goes out as its pinyin initials (empty for null), and 数量=0 also brings
            // batches at zero and goods never entered.
            pairs.AddRange(new[] { "物品名称", ChangeWordEncodeHelper.GetFirstPY(name), "类型", type });
            return Rows("CurrentInventory/GetInfosDT", pairs.ToArray());
        }

        [Fact]
        public void GoodsTypesAndGoodsPerType()
        {
            Clinic.SignInNew();
            Assert.True(GoodsConfigHelper.InsertOrUpdate_type(new GoodsTypeModel { TypeName = "耗材" }));
            var types = GoodsConfigHelper.GetDataListFromDB_type(true);
            // true puts 全部 first; the new clinic already has 处方药品类 from its initial data.
            Assert.Equal(new[] { "全部", "耗材", "处方药品类" }, types.Select(t => t.TypeName));
            GoodsTypeModel type = types[1];
            Assert.NotEqual(0, type.TypeID);

            GoodsConfigModel gloves = NewGoods("耗材", "手套", 3);
            NewGoods("处方药品类", "甲硝唑", 0);
            Assert.Equal(2.5, gloves.ModelPrice);
            Assert.Equal(3, gloves.AlertCount);
            Assert.Equal("10片", gloves.Specifications);
            Assert.Equal(new[] { "甲硝唑" }, GoodsConfigHelper.GetDataListFromDB_config("处方药品类").Select(g => g.ModelName));
            // Without a type every goods is listed.
            Assert.Equal(2, GoodsConfigHelper.GetDataListFromDB_config().Count);

            // Renaming a type carries its goods (they keep the type by name).
            type.TypeName = "医用耗材";
            Assert.True(GoodsConfigHelper.InsertOrUpdate_type(type));
            Assert.Equal("医用耗材", GoodsConfigHelper.GetDataListFromDB_config("医用耗材").Single().ModelType);
            Assert.Empty(GoodsConfigHelper.GetDataListFromDB_config("耗材"));

            // GoodsNameVM saves an edited row by its ID, and sends ID 0 for a row never saved.
            gloves = GoodsConfigHelper.GetDataListFromDB_config("医用耗材").Single();
            gloves.ModelPrice = 4;
            Assert.True(GoodsConfigHelper.InsertOrUpdate_config(gloves));
            Assert.Equal(4, GoodsConfigHelper.GetDataListFromDB_config("医用耗材").Single().ModelPrice);
            // Deleting ID 0, a row never saved, still answers success.
            Assert.Equal("1", Post("GoodsConfig/Delete", "ID", "0")["a"].ToString());
            Assert.Equal("1", Post("GoodsConfig/Delete", "ID", gloves.ModelID.ToString())["a"].ToString());
            Assert.Equal("1", Post("GoodsType/Delete", "类型ID", type.TypeID.ToString())["a"].ToString());
            // Deleting the goods and then its type leaves only 甲硝唑 and its type.
            Assert.Equal(new[] { "甲硝唑" }, GoodsConfigHelper.GetDataListFromDB_config().Select(g => g.ModelName));
            Assert.Equal(new[] { "处方药品类" }, GoodsConfigHelper.GetDataListFromDB_type().Select(t => t.TypeName));
        }

        [Fact]
        public void GoodsWithoutNameIsRefused()
        {
            Clinic.SignInNew();
            // A goods without a name is refused and nothing is saved.
            Assert.Equal("0", Post("GoodsConfig/InsertOrUpdate", "ID", "0", "类型", "耗材", "名称", "")["a"].ToString());
            Assert.Empty(GoodsConfigHelper.GetDataListFromDB_config());
        }

        [Fact]
        public void SuppliersListAddUpdateDelete()
        {
            Clinic.SignInNew();
            Assert.True(ProviderConfigHelper.InsertOrUpdate(new ProviderModel { Name = "华美", Linkman = "李四", Phone = "13800000000" }));
            // true puts 全部 first; RegisterTime is stamped today and is kept when the supplier is
            // saved again.
            var list = ProviderConfigHelper.GetDataListFromDB(true);
            Assert.Equal(new[] { "全部", "华美" }, list.Select(p => p.Name));
            ProviderModel provider = list[1];
            Assert.Equal("李四", provider.Linkman);
            Assert.StartsWith(today, provider.RegisterTime);

            provider.Name = "华美医疗";
            Assert.True(ProviderConfigHelper.InsertOrUpdate(provider));
            Assert.Equal("华美医疗", ProviderConfigHelper.GetDataListFromDB().Single().Name);
            Assert.Equal(provider.RegisterTime, ProviderConfigHelper.GetDataListFromDB().Single().RegisterTime);

            Assert.Equal("1", Post("Provider/Delete", "ID", provider.ID.ToString())["a"].ToString());
            Assert.Empty(ProviderConfigHelper.GetDataListFromDB());
        }

        [Fact]
        public void StockIsEntriesLessOutsPerBatch()
        {
            Clinic.SignInNew();
            GoodsConfigModel gloves = NewGoods("耗材", "手套", 5);
            GoodsConfigModel mask = NewGoods("耗材", "口罩", 5);
            // B1 gets 10 + 2 and loses 3, a stock of 9; B2 gets 4 and loses 4, so it drops out of
            // the default list. RealCount shows the stock when no count was taken, and UpdateTime
            // is empty.
            Entry(gloves, "B1", null, 10);
            Entry(gloves, "B2", "2030-01-31", 4);
            Entry(gloves, "B1", null, 2);
            Out(gloves, "B1", null, 3);
            Out(gloves, "B2", "2030-01-31", 4);

            DataRow b1 = Stock().Single();
            Assert.Equal(new object[] { "9", "12", "3", "B1", "", "手套", "耗材", "2.5", "5", "9", "" },
                new[] { "当前库存", "入库数量", "出库数量", "批次", "有效期", "名称", "类型", "价格", "最低报警数量", "RealCount", "UpdateTime" }.Select(c => b1[c]));
            Assert.Equal(gloves.ModelID.ToString(), b1["物品ID"]);

            // With 数量=0 the empty batch and the goods never entered come too.
            DataRow[] all = Stock(zero: true);
            // Sorted ordinally so the check does not depend on row order; 口罩 has no batch, so its
            // batch is empty.
            Assert.Equal(new[] { "口罩::0", "手套:B1:9", "手套:B2:0" }, all.Select(r => r["名称"] + ":" + r["批次"] + ":" + r["当前库存"]).OrderBy(s => s, StringComparer.Ordinal));
            Assert.Equal("2030-01-31", all.Single(r => (string)r["批次"] == "B2")["有效期"]);
            Assert.Equal("0", all.Single(r => (string)r["名称"] == "口罩")["RealCount"]);
        }

        [Fact]
        public void StockCountComesBackAsRealCount()
        {
            Clinic.SignInNew();
            GoodsConfigModel gloves = NewGoods("耗材", "手套", 5);
            Entry(gloves, "B1", null, 10);
            Entry(gloves, "B2", null, 4);

            // The form of WareHouseCheckHelper.InsertOrUpdate; a second count replaces the first.
            Assert.Equal("1", Post("WarehouseCheck/InsertOrUpdate", "GoodsID", gloves.ModelID.ToString(), "Batch", "B1", "RealCount", "8")["a"].ToString());
            Assert.Equal("1", Post("WarehouseCheck/InsertOrUpdate", "GoodsID", gloves.ModelID.ToString(), "Batch", "B1", "RealCount", "7")["a"].ToString());
            DataRow[] rows = Stock();
            DataRow b1 = rows.Single(r => (string)r["批次"] == "B1");
            Assert.Equal("7", b1["RealCount"]);
            Assert.Equal("10", b1["当前库存"]);
            Assert.StartsWith(today + " ", (string)b1["UpdateTime"]);
            // B2 has no count, so its RealCount is its stock of 4.
            Assert.Equal("4", rows.Single(r => (string)r["批次"] == "B2")["RealCount"]);
        }

        [Fact]
        public void StockFiltersByInitialsTypeAndValidity()
        {
            Clinic.SignInNew();
            string token = RequestHelper.Token;
            GoodsConfigModel gloves = NewGoods("耗材", "医用手套", 5);
            GoodsConfigModel pills = NewGoods("处方药品类", "消炎片", 5);
            Entry(gloves, "B1", "2026-03-01", 10);
            Entry(gloves, "B2", "2031-03-01", 10);
            Entry(pills, "P1", null, 10);

            // "手套" turns into initials found inside those of 医用手套, matching both its batches;
            // "xyp" matches 消炎片 as the initials come out upper case.
            Assert.Equal(new[] { "医用手套", "医用手套" }, Stock(name: "手套").Select(r => r["名称"]));
            Assert.Equal(new[] { "消炎片" }, Stock(name: "xyp").Select(r => r["名称"]));
            Assert.Equal(new[] { "P1" }, Stock(type: "处方药品类").Select(r => r["批次"]));
            // A validity filter keeps batches expiring by that day: B1 expires earlier, B2 later,
            // and P1 has none.
            Assert.Equal(new[] { "B1" }, Stock(validity: "2027-01-01").Select(r => r["批次"]));

            // Another clinic sees none of it.
            Clinic.SignInNew();
            // A second clinic sees none of these rows; going back to the first token shows its
            // three again.
            Assert.Empty(Stock(zero: true));
            RequestHelper.Token = token;
            Assert.Equal(3, Stock().Length);
        }

        [Fact]
        public void EntryQueryFiltersEditsAndDeletes()
        {
            Clinic.SignInNew();
            Assert.True(ProviderConfigHelper.InsertOrUpdate(new ProviderModel { Name = "华美" }));
            Assert.True(ProviderConfigHelper.InsertOrUpdate(new ProviderModel { Name = "康达" }));
            var providers = ProviderConfigHelper.GetDataListFromDB();
            GoodsConfigModel gloves = NewGoods("耗材", "手套", 5);
            GoodsConfigModel mask = NewGoods("耗材", "口罩", 5);
            Entry(gloves, "B1", null, 10, "RK-001", providers[0].ID.ToString());
            Entry(mask, "M1", null, 6, "RK-002", providers[1].ID.ToString());
            Entry(mask, "M0", null, 1, "RK-000", providers[1].ID.ToString(), "2020-01-05 09:00:00");

            // EntryRecordHelper.GetDataListFromDB: the end day goes out as the next day.
            string start = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd"), end = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
            Func<string, string, string, DataRow[]> query = (name, code, provider) => Rows("EntryRecord/GetInfosDT",
                "起始日期", start, "终止日期", end, "物品名称", name, "入库单号", code, "供应商名称", provider, "类型", null);
            DataRow[] all = query(null, null, null);
            Assert.Equal(new[] { "RK-001", "RK-002" }, all.Select(r => (string)r["入库单号"]).OrderBy(s => s));
            DataRow row = all.Single(r => (string)r["入库单号"] == "RK-001");
            // The total posted was 10 × 2.5 = 25; the goods' price and alert count come with each
            // entry row.
            Assert.Equal(new object[] { "手套", "华美", "10", "25", "B1", "2.5", "5" },
                new[] { "物品名称", "供应商名称", "数量", "总金额", "批次", "价格", "最低报警数量" }.Select(c => row[c]));
            Assert.StartsWith(today + " ", (string)row["入库时间"]);
            // Name, entry number and supplier name each match a part of the text.
            Assert.Equal(new[] { "RK-002" }, query("口", null, null).Select(r => r["入库单号"]));
            Assert.Equal(new[] { "RK-001" }, query(null, "001", null).Select(r => r["入库单号"]));
            Assert.Equal(new[] { "RK-002" }, query(null, null, "康达").Select(r => r["入库单号"]));
            // The entry with its own past time is found only by a range around that day, which is
            // why the month-long range misses it.
            Assert.Equal(new[] { "RK-000" }, Rows("EntryRecord/GetInfosDT", "起始日期", "2020-01-05", "终止日期", "2020-01-06").Select(r => r["入库单号"]));

            // Saving a changed row keeps its entry time.
            Assert.Equal("1", Post("EntryRecord/InsertOrUpdate", "物品ID", gloves.ModelID.ToString(), "批次", "B1", "供应商", providers[0].ID.ToString(),
                "ID", (string)row["ID"], "入库单号", "RK-001", "入库时间", (string)row["入库时间"], "数量", "12", "总金额", "30", "库管员", "张医生", "备注", "补")["a"].ToString());
            DataRow edited = query(null, "001", null).Single();
            Assert.Equal(new object[] { "12", "补", row["入库时间"] }, new[] { "数量", "备注", "入库时间" }.Select(c => edited[c]));

            Assert.Equal("1", Post("EntryRecord/Delete", "ID", (string)row["ID"])["a"].ToString());
            // The IDs go out in the form ChangeListToWhereIn builds; only M0, outside the query's
            // range, is left, and it alone still has stock.
            Assert.Equal("1", Post("EntryRecord/DeleteAll", "IDS", WhereSqlHelper.ChangeListToWhereIn(query(null, null, null).Select(r => (string)r["ID"]).ToList()))["a"].ToString());
            Assert.Empty(query(null, null, null));
            Assert.Equal(new[] { "M0" }, Stock().Select(r => r["批次"]));
        }

        [Fact]
        public void OutQueryFiltersByReceiverAndTypeAndDeletes()
        {
            Clinic.SignInNew();
            GoodsConfigModel gloves = NewGoods("耗材", "手套", 5);
            Entry(gloves, "B1", null, 10);
            Out(gloves, "B1", null, 2, "王护士", "库房出货");
            Out(gloves, "B1", null, 3, "张医生", "报损");

            string start = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd"), end = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
            Func<string, string, DataRow[]> query = (receiver, type) => Rows("OutRecord/GetInfosDT",
                "起始日期", start, "终止日期", end, "物品名称", "手套", "出库单号", "C", "领用人", receiver, "领用类型", type);
            // Empty receiver and type set no filter, and 出库单号 "C" matches part of "C1".
            Assert.Equal(2, query("", "").Length);
            DataRow row = query("王护士", null).Single();
            Assert.Equal(new object[] { "手套", "2", "库房出货", "B1", "2.5" }, new[] { "名称", "数量", "领用类型", "批次", "价格" }.Select(c => row[c]));
            Assert.Equal(new[] { "3" }, query(null, "报损").Select(r => r["数量"]));
            // 10 entered less 2 and 3 out gives 5; deleting the out of 2 gives 7, deleting the
            // rest 10.
            Assert.Equal("5", Stock().Single()["当前库存"]);

            Assert.Equal("1", Post("OutRecord/Delete", "ID", (string)row["ID"])["a"].ToString());
            Assert.Equal("7", Stock().Single()["当前库存"]);
            Assert.Equal("1", Post("OutRecord/DeleteAll", "IDS", WhereSqlHelper.ChangeListToWhereIn(query(null, null).Select(r => (string)r["ID"]).ToList()))["a"].ToString());
            Assert.Equal("10", Stock().Single()["当前库存"]);
        }

        [Fact]
        public void GoodsNamesGiveTheirPinyinInitials()
        {
            // Latin letters are kept and upper-cased, null gives an empty string, and NameLogogram
            // is the initials of ModelName.
            Assert.Equal("XYP", ChangeWordEncodeHelper.GetFirstPY("消炎片"));
            Assert.Equal("AXMQ", ChangeWordEncodeHelper.GetFirstPY("a型棉签"));
            Assert.Equal(string.Empty, ChangeWordEncodeHelper.GetFirstPY(null));
            Assert.Equal("YYST", new GoodsConfigModel { ModelName = "医用手套" }.NameLogogram);
        }
    }
}
