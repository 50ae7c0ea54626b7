/*
 * Declares what a host calls on an address provider: single and batch validation of addresses,
 * contacts, bills and components, move and presort runs, and configuration loading, each reporting
 * a Result, plus counters and an error text read afterwards.
 */
using System.Data;
using Welririx.Property;

namespace Welririx.Core
{
    /// <summary>
    /// The contract through which the host creates and calls an address provider.
    /// </summary>
    public interface ICASSInterface
    {
        string Error { get; }
        int ContactsValidated { get; }
        int AddressesValidated { get; }
        int SeasonalsValidated { get; }
        bool SupportsMoveUpdates { get; }

        Result ValidateAddress(IAddress addr);
        Result ValidateContact(IContact contact, string type);
        Result ValidateContactCollection(IContactCollection contactCollection, string type);
        Result ValidateContactCollection(DataSet lookupData, string type);
        Result ValidateAddressCollection(DataSet lookupData);
        Result ValidateBillCollection(DataSet uncertifiedBillData);
        Result ValidateComponent(IComponent component, bool validateCarrierRoute, params string[] args);
        Result ProcessMoves(DataSet moveData, DataSet moveSeasonal);
        /// <summary>
        /// The DataSet goes by ref, so the provider may hand back a different DataSet.
        /// </summary>
        Result MailPresort(ref DataSet presortData);
        Result LoadConfiguration();
    }
}
