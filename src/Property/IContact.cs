/*
 * Describes a contact as a read-only key and two parallel address sets, standard and seasonal,
 * each with lines, city, state, postal code, routing fields, a CASS version and a validation
 * status and description.
 */
namespace Welririx.Property
{
    /// <summary>
    /// A contact with a standard and a seasonal address; the host implements it.
    /// </summary>
    public interface IContact
    {
        /// <summary>
        /// Only a getter, so code holding an IContact can read the key but not change it.
        /// </summary>
        int ContactKey { get; }

        string AddressLine1 { get; set; }
        string AddressLine2 { get; set; }
        string City { get; set; }
        string State { get; set; }
        string PostalCode { get; set; }
        string CarrierRoute { get; set; }
        string LineOfTravel { get; set; }
        string DeliveryPoint { get; set; }
        int CASSVersion { get; set; }
        string CassValidationStatus { get; set; }
        string CassValidationDescription { get; set; }

        /// <summary>
        /// Mirrors the standard set one for one, in the same order.
        /// </summary>
        string SeasonalAddressLine1 { get; set; }
        string SeasonalAddressLine2 { get; set; }
        string SeasonalCity { get; set; }
        string SeasonalState { get; set; }
        string SeasonalPostalCode { get; set; }
        string SeasonalCarrierRoute { get; set; }
        string SeasonalLineOfTravel { get; set; }
        string SeasonalDeliveryPoint { get; set; }
        int SeasonalCASSVersion { get; set; }
        string SeasonalCassValidationStatus { get; set; }
        string SeasonalCassValidationDescription { get; set; }
    }
}
