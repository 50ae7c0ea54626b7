namespace Welririx.Property
{
    /// <summary>
    /// A coded value of an address, such as its street suffix or a directional.
    /// </summary>
    public interface ICode
    {
        string Code { get; set; }
    }
}
