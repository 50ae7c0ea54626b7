namespace Welririx.Property
{
    /// <summary>
    /// An address of any country; the host implements it.
    /// </summary>
    public interface IAddress
    {
        bool AutoLoad { get; set; }
        int AddressKey { get; set; }
        string City { get; set; }
        string State { get; set; }
    }
}
