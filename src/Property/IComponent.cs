namespace Welririx.Property
{
    /// <summary>
    /// Any host component whose values are read and written by property name.
    /// </summary>
    public interface IComponent
    {
        object GetProperty(string name);
        void SetProperty(string name, object value);
    }
}
