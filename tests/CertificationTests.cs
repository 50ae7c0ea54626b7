/*
 * Exercises SatoriComponent through ICASSInterface. Each test builds host inputs (a Contact, a
 * ContactCollection, a USAddress, a Component or a DataSet from Tables), makes one call, and
 * checks both the returned Result and the fields the call writes back. Across the tests, certified
 * addresses come back upper-cased and abbreviated with a ZIP+4, failed records keep their input
 * and are marked "F", and the validated counters count only certified records. xUnit builds a new
 * class instance for every test, so each test gets a freshly constructed component. The tests
 * count on the settings being read again at each construction, since one test sets Country to "ca"
 * and another expects "US".
 */
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Xunit;

// The settings are static and shared, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.Resources.Tests
{
    public class CertificationTests
    {
        // Each construction reads the settings again, as the host's does.
        private readonly ICASSInterface _Cass = new SatoriComponent();

        [Fact]
        public void SettingsAreReadFromTheHostConfiguration()
        {
            Assert.Equal("US", SatoriComponent.Country);
            Assert.Equal("127.0.0.1", SatoriComponent.MoveServer);
            Assert.Equal("Example mailing list", SatoriComponent.ListName);
            Assert.Equal("Standard", SatoriComponent.TemplateName);
            Assert.Equal("example", SatoriComponent.CustomerId);
            Assert.Equal("example", SatoriComponent.CustomerPassword);
        }

        [Fact]
        public void LoadConfigurationReportsMoveUpdateSupport()
        {
            // SupportsMoveUpdates starts false on a new component and is expected to become true
            // only after a successful LoadConfiguration.
            Assert.False(_Cass.SupportsMoveUpdates);
            Assert.Equal(ResultSeverity.Success, _Cass.LoadConfiguration().Severity);
            Assert.True(_Cass.SupportsMoveUpdates);
        }

        [Fact]
        public void AnUnsupportedCountryGivesACriticalResult()
        {
            // Country is static, so this value stays in effect until the next component is
            // constructed. The expected message repeats the lower-case "ca" exactly as it was set.
            SatoriComponent.Country = "ca";
            // Tables.Contacts("") gives CNTCTKEY plus eleven address columns. The row fills only
            // the key and the five address values, and the remaining columns stay DBNull.
            Result result = _Cass.ValidateAddressCollection(Tables.Create(Tables.Contacts(""), new object[] { 1, "120 Main St", "", "Springfield", "IL", "62701" }));
            Assert.Equal(ResultSeverity.Critical, result.Severity);
            Assert.Equal("Satori provider does not support address validation for ca", result.Message);
            // The failure message is also kept in Error, and AddressesValidated stays 0.
            Assert.Equal(result.Message, _Cass.Error);
            Assert.Equal(0, _Cass.AddressesValidated);
        }

        [Fact]
        public void ValidateAddressCorrectsAStructuredAddress()
        {
            // Each field is spelled out or in mixed case so that every change shows: "Avenue"
            // becomes AVE, "North" becomes N, "apartment 2" becomes APT 2, and the empty ZIP is
            // filled as 62701-1305.
            USAddress address = new USAddress { StreetNumber = "25", StreetName = "oak", City = "springfield", State = "il", ZIP = "", StreetSubDesignation = "apartment 2" };
            // Suffix and PreDirection are get-only ICode objects, so the test sets their Code
            // rather than replacing them.
            address.Suffix.Code = "Avenue";
            address.PreDirection.Code = "North";
            Result result = _Cass.ValidateAddress(address);
            Assert.Equal(ResultSeverity.Success, result.Severity);
            // PostDirection was never set, so its Code starts null, and it is expected back as an
            // empty string.
            Assert.Equal(new[] { "25", "OAK", "AVE", "N", "", "APT 2" }, new[] { address.StreetNumber, address.StreetName, address.Suffix.Code, address.PreDirection.Code, address.PostDirection.Code, address.StreetSubDesignation });
            Assert.Equal(new[] { "SPRINGFIELD", "IL", "62701-1305" }, new[] { address.City, address.State, address.ZIP });

            // A street name of two words, and a street sent with no suffix.
            USAddress lakeShore = new USAddress { StreetNumber = "450", StreetName = "lake shore", City = "Madison", State = "WI", ZIP = "" };
            lakeShore.Suffix.Code = "Drive";
            // Broadway has a pre-direction and a five-digit ZIP but no suffix. The suffix is
            // expected to stay empty while the ZIP gains its +4 and becomes 97205-3301.
            USAddress broadway = new USAddress { StreetNumber = "810", StreetName = "Broadway", City = "Portland", State = "OR", ZIP = "97205" };
            broadway.PreDirection.Code = "SW";
            Assert.Equal(ResultSeverity.Success, _Cass.ValidateAddress(lakeShore).Severity);
            Assert.Equal(ResultSeverity.Success, _Cass.ValidateAddress(broadway).Severity);
            Assert.Equal(new[] { "450", "LAKE SHORE", "DR", "810", "BROADWAY", "", "PORTLAND", "97205-3301" },
                new[] { lakeShore.StreetNumber, lakeShore.StreetName, lakeShore.Suffix.Code, broadway.StreetNumber, broadway.StreetName, broadway.Suffix.Code, broadway.City, broadway.ZIP });
        }

        [Fact]
        public void ValidateAddressLeavesAnAddressThatFails()
        {
            USAddress address = new USAddress { StreetNumber = "25", StreetName = "Elm", City = "Springfield", State = "IL", ZIP = "62701" };
            address.Suffix.Code = "St";
            Result result = _Cass.ValidateAddress(address);
            Assert.Equal(ResultSeverity.Critical, result.Severity);
            // ValidateAddress reports only the generic message, without the error code and text
            // that ValidateContact puts in front of it.
            Assert.Equal("Specify a valid address.", result.Message);
            // A failed address is left exactly as given, still in its original case.
            Assert.Equal("Elm", address.StreetName);
        }

        [Fact]
        public void ValidateContactCertifiesTheStandardAndTheSeasonalAddress()
        {
            // CassValidationStatus starts as "F" so the test can see a success clear it. The
            // seasonal address has no ZIP, and one is expected to be filled in.
            Contact contact = new Contact { AddressLine1 = "120 Main Street", City = "Springfield", State = "IL", PostalCode = "62701", CassValidationStatus = "F",
                SeasonalAddressLine1 = "450 lake shore drive", SeasonalCity = "Madison", SeasonalState = "WI" };
            // The second argument picks which address is certified: "contact" means the standard
            // one, and "seasonal" means the Seasonal* properties.
            Assert.Equal(ResultSeverity.Success, _Cass.ValidateContact(contact, "contact").Severity);
            Assert.Equal(new[] { "120 MAIN ST", "SPRINGFIELD", "62701-1201", "C001", "0001A", "208", "" },
                new[] { contact.AddressLine1, contact.City, contact.PostalCode, contact.CarrierRoute, contact.LineOfTravel, contact.DeliveryPoint, contact.CassValidationStatus });
            // ContactKey is 0 here, yet CASSVersion becomes 1. In the collection tests, by
            // contrast, CASSVersion is expected to equal the contact's key.
            Assert.Equal(1, contact.CASSVersion);

            Assert.Equal(ResultSeverity.Success, _Cass.ValidateContact(contact, "seasonal").Severity);
            Assert.Equal(new[] { "450 LAKE SHORE DR", "MADISON", "53703-2150", "C011", "0006A", "509" },
                new[] { contact.SeasonalAddressLine1, contact.SeasonalCity, contact.SeasonalPostalCode, contact.SeasonalCarrierRoute, contact.SeasonalLineOfTravel, contact.SeasonalDeliveryPoint });
            Assert.Equal(1, contact.SeasonalCASSVersion);
        }

        [Fact]
        public void ValidateContactMarksAFailureWithADescriptionOfAtMost50Characters()
        {
            // CASSVersion starts at 1 so the test can see a failure reset it to 0.
            Contact contact = new Contact { AddressLine1 = "990 Main St", City = "Springfield", State = "IL", PostalCode = "62701", CASSVersion = 1 };
            Result result = _Cass.ValidateContact(contact, "contact");
            Assert.Equal(ResultSeverity.Critical, result.Severity);
            // The message is the error line, a newline, then the generic message. The error line
            // is "Statori Error Code: ", the numeric code, a colon and the error text.
            Assert.Equal("Statori Error Code: 300: House number out of range for the street\nSpecify a valid address.", result.Message);
            Assert.Equal("F", contact.CassValidationStatus);
            // The description is the error line cut to 50 characters. The prefix "Statori Error
            // Code: 300: " is 25 characters, and "House number out of range" adds exactly 25 more.
            Assert.Equal("Statori Error Code: 300: House number out of range", contact.CassValidationDescription);
            Assert.Equal(0, contact.CASSVersion);
            Assert.Equal("990 Main St", contact.AddressLine1);
        }

        [Fact]
        public void ValidateContactCollectionCertifiesEveryBlockOfContacts()
        {
            ContactCollection contacts = new ContactCollection();
            // House numbers run 100 to 198 in steps of 2 and repeat every 50 contacts; the last
            // contact, i = 149, gets 100 + 2 × 49 = 198. No PostalCode is given, so each ZIP has
            // to come from the city and state.
            for (int i = 0; i < 150; i++)
                contacts.Add(new Contact { ContactKey = i + 1, AddressLine1 = (100 + 2 * (i % 50)) + " Main Street", City = "Springfield", State = "IL",
                    SeasonalAddressLine1 = "450 Lake Shore Dr", SeasonalPostalCode = "53703" });
            // Contact 121 gets the failing address, so 149 of the 150 contacts are expected to
            // certify.
            contacts[120].AddressLine1 = "990 Main St";

            Assert.Equal(ResultSeverity.Success, _Cass.ValidateContactCollection(contacts, "Contact").Severity);
            Assert.Equal(149, _Cass.ContactsValidated);
            Assert.Equal(new[] { "198 MAIN ST", "62701-1201" }, new[] { contacts[149].AddressLine1, contacts[149].PostalCode });
            // CASSVersion is expected to equal the ContactKey, here 150.
            Assert.Equal(150, contacts[149].CASSVersion);
            // The failing contact keeps its address and gets CASSVersion 0. The call as a whole
            // still reports Success.
            Assert.Equal("990 Main St", contacts[120].AddressLine1);
            Assert.Equal(0, contacts[120].CASSVersion);

            Assert.Equal(ResultSeverity.Success, _Cass.ValidateContactCollection(contacts, "Seasonal").Severity);
            // Seasonal results are counted separately. All 150 seasonal addresses pass, contact
            // 121's included, and the ZIP 53703 alone is expected to supply the city MADISON.
            Assert.Equal(150, _Cass.SeasonalsValidated);
            Assert.Equal(new[] { "450 LAKE SHORE DR", "MADISON" }, new[] { contacts[149].SeasonalAddressLine1, contacts[149].SeasonalCity });
            Assert.Equal(150, contacts[149].SeasonalCASSVersion);
        }

        [Fact]
        public void ValidateContactCollectionCertifiesADataSetOfContacts()
        {
            // Each row holds the key, five standard address values, six nulls for CARRT through
            // CASSVALIDATIONDESC, then five seasonal values. The seasonal result columns stay
            // DBNull.
            DataSet lookupData = Tables.Create(Tables.Contacts("", "SEAS"),
                new object[] { 1, "120 Main St", "", "Springfield", "IL", "62701", null, null, null, null, null, null, "25 N Oak Ave", "", "Springfield", "IL", "" },
                new object[] { 2, "990 Main St", "", "Springfield", "IL", "62701", null, null, null, null, null, null, "1 Nowhere Rd", "", "Madison", "WI", "53703" });
            DataRow good = lookupData.Tables[0].Rows[0], bad = lookupData.Tables[0].Rows[1];

            Assert.Equal(ResultSeverity.Success, _Cass.ValidateContactCollection(lookupData, "Contact").Severity);
            Assert.Equal(1, _Cass.ContactsValidated);
            Assert.Equal(new object[] { "120 MAIN ST", "62701-1201", "C001", "208", 1, "" }, new[] { good["ADDR1"], good["ZIP"], good["CARRT"], good["DPC"], good["CASSVER"], good["CASSVALIDATIONSTATUS"] });
            // For a DataSet row, the description holds the error text without the "Statori Error
            // Code" prefix, and the null CASSVER is set to 0.
            Assert.Equal(new object[] { 0, "F", "House number out of range for the street" }, new[] { bad["CASSVER"], bad["CASSVALIDATIONSTATUS"], bad["CASSVALIDATIONDESC"] });

            Assert.Equal(ResultSeverity.Success, _Cass.ValidateContactCollection(lookupData, "Seasonal").Severity);
            Assert.Equal(1, _Cass.SeasonalsValidated);
            // With no ZIP given, "25 N Oak Ave" in Springfield receives 62701-1305, the same ZIP+4
            // that 25 OAK got in the structured-address test.
            Assert.Equal(new object[] { "25 N OAK AVE", "62701-1305", 1 }, new[] { good["SEASADDR1"], good["SEASZIP"], good["SEASCASSVER"] });
            Assert.Equal(new object[] { "F", "Street not found in the ZIP or in the city and state" }, new[] { bad["SEASCASSVALIDATIONSTATUS"], bad["SEASCASSVALIDATIONDESC"] });
        }

        [Fact]
        public void ValidateAddressCollectionCertifiesADataSetOfAddresses()
        {
            DataSet lookupData = Tables.Create(Tables.Contacts(""),
                new object[] { 1, "15 West Washington Ave", "", "Madison", "WI", "" },
                new object[] { 2, "5 Nowhere", "", "Madison", "WI", "" });
            Assert.Equal(ResultSeverity.Success, _Cass.ValidateAddressCollection(lookupData).Severity);
            // "5 Nowhere" fails, so only one address counts. Its failure shows in
            // CASSVALIDATIONSTATUS, and the call still reports Success.
            Assert.Equal(1, _Cass.AddressesValidated);
            Assert.Equal("15 W WASHINGTON AVE", lookupData.Tables[0].Rows[0]["ADDR1"]);
            Assert.Equal("F", lookupData.Tables[0].Rows[1]["CASSVALIDATIONSTATUS"]);
        }

        [Fact]
        public void ValidateBillCollectionStoresTheBillKeyOfACertifiedBill()
        {
            // A bill table has BILLKEY in place of CNTCTKEY and no status or description columns.
            // Both BILLKEY and CASSVER are int columns.
            DataSet bills = Tables.Create(new[] { "BILLKEY", "ADDR1", "ADDR2", "CITY", "STATE", "ZIP", "CARRT", "DPC", "LOT", "CASSVER" },
                new object[] { 7, "Acme Corp", "810 S.W. Broadway", "Portland", "OR", "97205" },
                new object[] { 8, "990 Main St", "", "Springfield", "IL", "62701" });
            Assert.Equal(ResultSeverity.Success, _Cass.ValidateBillCollection(bills).Severity);
            // Certified bills are counted in ContactsValidated.
            Assert.Equal(1, _Cass.ContactsValidated);
            DataRow bill = bills.Tables[0].Rows[0];
            // Here the street is in ADDR2 and a company name is in ADDR1. The name is left as it
            // is, the street line is standardized, and CASSVER takes the BILLKEY, 7.
            Assert.Equal(new object[] { "Acme Corp", "810 SW BROADWAY", "PORTLAND", "97205-3301", 7 }, new[] { bill["ADDR1"], bill["ADDR2"], bill["CITY"], bill["ZIP"], bill["CASSVER"] });
            // The failing bill's CASSVER stays DBNull. This differs from the contact DataSet,
            // where a failure sets it to 0.
            Assert.Equal(System.DBNull.Value, bills.Tables[0].Rows[1]["CASSVER"]);
        }

        [Fact]
        public void ValidateComponentWritesTheNamedProperties()
        {
            // Only the five input names are present, with City and State empty. The expected
            // values fill them from ZIP 62702, and the call must add Route, Travel, Point and
            // CarrierError itself.
            Component component = new Component { { "Line1", "10 1st Street West" }, { "Line2", "" }, { "City", "" }, { "State", "" }, { "Zip", "62702" } };
            // The names map the component's properties in order: five inputs, then the targets for
            // carrier route, line of travel, delivery point and error code.
            Result result = _Cass.ValidateComponent(component, true, "Line1", "Line2", "City", "State", "Zip", "Route", "Travel", "Point", "CarrierError");
            Assert.Equal(ResultSeverity.Success, result.Severity);
            // On success, the error property is expected to hold NullDefault.IntDefault rather
            // than 0.
            Assert.Equal(new object[] { "10 1ST ST W", "SPRINGFIELD", "IL", "62702-2020", "C003", "0020A", "108", NullDefault.IntDefault },
                new[] { component["Line1"], component["City"], component["State"], component["Zip"], component["Route"], component["Travel"], component["Point"], component["CarrierError"] });
        }
    }
}
