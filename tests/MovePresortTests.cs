using System.Configuration;
using System.Data;
using System.Linq;
using Welririx.Core;
using Xunit;

namespace Welririx.Resources.Tests
{
    public class MovePresortTests
    {
        private readonly ICASSInterface _Cass = new SatoriComponent();

        private static DataSet MoveData()
        {
            // Three contacts: the first is expected to be moved, the second only standardized, and
            // the third to fail.
            return Tables.Create(Tables.Contacts(""),
                new object[] { 1, "120 Main St", "", "Springfield", "IL", "62701" },
                new object[] { 2, "130 main street", "", "Springfield", "IL", "62701" },
                new object[] { 3, "999 Nowhere Ln", "", "Springfield", "IL", "62701" });
        }

        [Fact]
        public void ProcessMovesWritesTheNewAddressOfEachContactThatMoved()
        {
            DataSet moveData = MoveData();
            DataSet moveSeasonal = Tables.Create(Tables.Contacts("SEAS"),
                new object[] { 1, "25 North Oak Avenue", "", "Springfield", "IL", "" },
                new object[] { 2, "1 Nowhere Rd", "", "Madison", "WI", "53703" });

            // Both tables go in one call, and contacts and seasonals are counted separately: 2 and
            // 1 here.
            Result result = _Cass.ProcessMoves(moveData, moveSeasonal);

            Assert.Equal(ResultSeverity.Success, result.Severity);
            Assert.Equal(2, _Cass.ContactsValidated);
            Assert.Equal(1, _Cass.SeasonalsValidated);
            DataRowCollection contacts = moveData.Tables[0].Rows, seasonals = moveSeasonal.Tables[0].Rows;
            // Contact 1 is expected at a new address in another city, with every certified field
            // written into its row and CASSVER set to 1.
            Assert.Equal(new object[] { "15 W WASHINGTON AVE", "MADISON", "WI", "53703-2101", "C010", 1 },
                new[] { contacts[0]["ADDR1"], contacts[0]["CITY"], contacts[0]["STATE"], contacts[0]["ZIP"], contacts[0]["CARRT"], contacts[0]["CASSVER"] });
            Assert.Equal(new object[] { "130 MAIN ST", "SPRINGFIELD", "62701-1201" }, new[] { contacts[1]["ADDR1"], contacts[1]["CITY"], contacts[1]["ZIP"] });
            // The third contact fails, so it keeps its address and is marked F with the error
            // text.
            Assert.Equal(new object[] { "999 Nowhere Ln", "F", "Street not found in the ZIP or in the city and state" },
                new[] { contacts[2]["ADDR1"], contacts[2]["CASSVALIDATIONSTATUS"], contacts[2]["CASSVALIDATIONDESC"] });
            // Seasonal row 1 is also moved, from 25 North Oak Avenue in Springfield to Portland.
            Assert.Equal(new object[] { "810 SW BROADWAY", "PORTLAND", "97205-3301", 1 },
                new[] { seasonals[0]["SEASADDR1"], seasonals[0]["SEASCITY"], seasonals[0]["SEASZIP"], seasonals[0]["SEASCASSVER"] });
            Assert.Equal("F", seasonals[1]["SEASCASSVALIDATIONSTATUS"]);
        }

        [Fact]
        public void ProcessMovesWithoutAMoveServerGivesACriticalResult()
        {
            // Every US call reads the settings again, so the host's file must lack the setting.
            Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Remove does nothing if the key is absent. Saving and refreshing are both needed, or
            // ConfigurationManager keeps returning the cached appSettings.
            configuration.AppSettings.Settings.Remove("MoveServer");
            configuration.Save();
            ConfigurationManager.RefreshSection("appSettings");
            DataSet moveData = MoveData();
            Result result;
            try
            {
                // Tables.Create with no rows gives an empty seasonal table.
                result = _Cass.ProcessMoves(moveData, Tables.Create(Tables.Contacts("SEAS")));
            }
            finally
            {
                // Restoring in finally keeps a throwing call from leaving the file without
                // MoveServer for later tests.
                configuration.AppSettings.Settings.Add("MoveServer", "127.0.0.1");
                configuration.Save();
                ConfigurationManager.RefreshSection("appSettings");
            }
            Assert.Equal(ResultSeverity.Critical, result.Severity);
            Assert.Equal("The move server address must be set before PrepareTask.", result.Message);
            // The first row keeps its input address, so nothing is written when the move server is
            // missing.
            Assert.Equal("120 Main St", moveData.Tables[0].Rows[0]["ADDR1"]);
        }

        [Fact]
        public void MailPresortReturnsEveryBillInZipOrder()
        {
            // Bill i gets zips[i % 5], so each ZIP occurs 30 times among the 150 bills. Bill 1
            // gets 53703-2101 and bill 5 gets 97205-3301.
            string[] zips = { "97205-3301", "53703-2101", "62701-1202", "62701-1201", "62702-2020" };
            DataSet presortData = Tables.Create(new[] { "BillKey", "AddressLine1", "AddressLine2", "City", "State", "PostalCode", "AccountKey", "AccountContactKey", "BillTo", "BillToLine2" });
            DataTable bills = presortData.Tables[0];
            bills.PrimaryKey = new[] { bills.Columns["BillKey"] };
            for (int i = 1; i <= 150; i++)
                bills.Rows.Add(i, i + " Main St", "", "Somewhere", "IL", zips[i % zips.Length], i * 10, i * 100, "Customer " + i, "Floor " + i);

            // presortData is passed by ref and is expected to come back as a single table named
            // PresortedData.
            Result result = _Cass.MailPresort(ref presortData);

            Assert.Equal(ResultSeverity.Success, result.Severity);
            DataTable presorted = Assert.Single(presortData.Tables.Cast<DataTable>());
            Assert.Equal("PresortedData", presorted.TableName);
            Assert.Equal(150, presorted.Rows.Count);
            Assert.Equal(150, _Cass.ContactsValidated);
            for (int i = 0; i < presorted.Rows.Count; i++)
            {
                DataRow row = presorted.Rows[i];
                int billKey = (int) row["BillKey"];
                // Every supplied column, looked up by BillKey, is expected unchanged, including
                // the input PostalCode. The presort only reorders the rows.
                Assert.Equal(new object[] { billKey + " Main St", zips[billKey % zips.Length], billKey * 10, billKey * 100, "Customer " + billKey, "Floor " + billKey },
                    new[] { row["AddressLine1"], row["PostalCode"], row["AccountKey"], row["AccountContactKey"], row["BillTo"], row["BillToLine2"] });
                if (i > 0)
                {
                    DataRow previous = presorted.Rows[i - 1];
                    // Rows must ascend by PostalCode in ordinal order, then by BillKey within a
                    // ZIP. With these keys the first row is bill 1 (53703-2101) and the last is
                    // bill 150 (97205-3301).
                    int order = string.CompareOrdinal((string) previous["PostalCode"], (string) row["PostalCode"]);
                    Assert.True(order < 0 || (order == 0 && (int) previous["BillKey"] < billKey));
                }
            }
        }
    }
}
