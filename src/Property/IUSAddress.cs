namespace Welririx.Property
{
    /// <summary>
    /// A structured US address; the host implements it.
    /// </summary>
    public interface IUSAddress : IAddress
    {
        string StreetNumber { get; set; }
        string StreetName { get; set; }
        ICode Suffix { get; }
        ICode PreDirection { get; }
        ICode PostDirection { get; }
        string StreetSubDesignation { get; set; }
        string ZIP { get; set; }
    }
}
