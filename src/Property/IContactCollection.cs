namespace Welririx.Property
{
    /// <summary>
    /// A collection of IContact items; the host implements it.
    /// </summary>
    public interface IContactCollection
    {
        int Count { get; }
        object this[int index] { get; }
    }
}
