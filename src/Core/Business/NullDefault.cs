namespace Welririx.Core.Business
{
    /// <summary>
    /// The values that stand for "no value".
    /// </summary>
    public static class NullDefault
    {
        public const string StringDefault = "";
        public const int IntDefault = int.MinValue;
    }
}
