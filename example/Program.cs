/*
 * Builds a contacts table in memory, passes it in a DataSet to the Satori provider through
 * ICASSInterface, then prints each row as it stands after the call, the Result and the contact
 * count.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Resources;

namespace Example
{
    /// <summary>
    /// Does the host's part: creates the Satori provider through ICASSInterface, hands it a
    /// DataSet of contacts to certify, and prints each row and the Result.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            DataTable contacts = new DataTable("Contacts");
            // CNTCTKEY and CASSVER are int and every other column is a string; the column order is
            // the order in which Rows.Add fills them.
            foreach (string column in new[] { "CNTCTKEY", "ADDR1", "ADDR2", "CITY", "STATE", "ZIP", "CARRT", "DPC", "LOT", "CASSVER", "CASSVALIDATIONSTATUS", "CASSVALIDATIONDESC" })
                contacts.Columns.Add(column, column == "CNTCTKEY" || column == "CASSVER" ? typeof(int) : typeof(string));
            // Each row gives only the first six values, so carrier route, DPC, LOT, version and
            // status start as DBNull.
            contacts.Rows.Add(1, "120 main street", "", "Springfield", "IL", "62701");
            contacts.Rows.Add(2, "Attn: Billing", "15 West Washington Avenue", "Madison", "WI", "");
            contacts.Rows.Add(3, "810 S.W. Broadway #4", "", "", "", "97205");
            contacts.Rows.Add(4, "999 Nowhere Lane", "", "Springfield", "IL", "62701");
            DataSet lookupData = new DataSet();
            lookupData.Tables.Add(contacts);

            ICASSInterface cass = new SatoriComponent();
            Result result = cass.ValidateContactCollection(lookupData, "Contact");

            foreach (DataRow row in contacts.Rows)
                Console.WriteLine(string.Join(" | ", row.ItemArray));
            Console.WriteLine("Result: {0} {1} \"{2}\", contacts validated: {3}", result.Code, result.Severity, result.Message, cass.ContactsValidated);
        }
    }
}
