/*
 * Plain host-side implementations of the Welririx.Property interfaces that the tests hand to the
 * CASS component, together with Tables, which builds one-table DataSets in the column layout that
 * component reads. The classes only hold values, with no checks, so whatever the component writes
 * back can be read directly in assertions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Property;

namespace Welririx.Resources.Tests
{
    // What the host hands in, as plainly as the tests need it.
    public class Contact : IContact
    {
        public int ContactKey { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string CarrierRoute { get; set; }
        public string LineOfTravel { get; set; }
        public string DeliveryPoint { get; set; }
        public int CASSVersion { get; set; }
        public string CassValidationStatus { get; set; }
        public string CassValidationDescription { get; set; }
        public string SeasonalAddressLine1 { get; set; }
        public string SeasonalAddressLine2 { get; set; }
        public string SeasonalCity { get; set; }
        public string SeasonalState { get; set; }
        public string SeasonalPostalCode { get; set; }
        public string SeasonalCarrierRoute { get; set; }
        public string SeasonalLineOfTravel { get; set; }
        public string SeasonalDeliveryPoint { get; set; }
        public int SeasonalCASSVersion { get; set; }
        public string SeasonalCassValidationStatus { get; set; }
        public string SeasonalCassValidationDescription { get; set; }
    }

    public class ContactCollection : List<Contact>, IContactCollection
    {
        object IContactCollection.this[int index]
        {
            // The non-generic interface indexer returns the Contact itself, typed as object.
            get { return this[index]; }
        }
    }

    public class CodeValue : ICode
    {
        public string Code { get; set; }
    }

    public class USAddress : IUSAddress
    {
        public bool AutoLoad { get; set; }
        public int AddressKey { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string StreetNumber { get; set; }
        public string StreetName { get; set; }
        /// <summary>
        /// These properties are get-only and created with the address, so Suffix, PreDirection and
        /// PostDirection are never null and their Code starts null.
        /// </summary>
        public ICode Suffix { get; } = new CodeValue();
        public ICode PreDirection { get; } = new CodeValue();
        public ICode PostDirection { get; } = new CodeValue();
        public string StreetSubDesignation { get; set; }
        public string ZIP { get; set; }
    }

    public class Component : Dictionary<string, object>, IComponent
    {
        public object GetProperty(string name)
        {
            // Reads through the dictionary indexer, so a name that was never set throws
            // KeyNotFoundException rather than returning null.
            return this[name];
        }

        public void SetProperty(string name, object value)
        {
            // Adds the name or replaces its value, so outputs the caller never added can still be
            // written.
            this[name] = value;
        }
    }

    public static class Tables
    {
        /// <summary>
        /// The eleven columns of one address; Contacts adds a prefix in front of each of them.
        /// </summary>
        private static readonly string[] AddressColumns = { "ADDR1", "ADDR2", "CITY", "STATE", "ZIP", "CARRT", "DPC", "LOT", "CASSVER", "CASSVALIDATIONSTATUS", "CASSVALIDATIONDESC" };

        /// <summary>
        /// A DataSet of one table; the key and CASSVER columns hold numbers, the others text.
        /// </summary>
        public static DataSet Create(string[] columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            foreach (string column in columns)
                table.Columns.Add(column, column.EndsWith("KEY", StringComparison.OrdinalIgnoreCase) || column.EndsWith("CASSVER") ? typeof(int) : typeof(string));
            foreach (object[] row in rows)
                table.Rows.Add(row);
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(table);
            return dataSet;
        }

        /// <summary>
        /// CNTCTKEY, then the contact columns under each prefix: "" for the standard address,
        /// "SEAS" for the seasonal one.
        /// </summary>
        public static string[] Contacts(params string[] prefixes)
        {
            // Contacts("") gives 12 columns. Contacts("", "SEAS") gives 23, with SEASADDR1 at
            // index 12.
            List<string> columns = new List<string> { "CNTCTKEY" };
            foreach (string prefix in prefixes)
                foreach (string column in AddressColumns)
                    columns.Add(prefix + column);
            return columns.ToArray();
        }
    }
}
