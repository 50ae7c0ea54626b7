namespace Welririx.Core
{
    /// <summary>
    /// Ordered from best to worst.
    /// </summary>
    public enum ResultSeverity
    {
        Success,
        Error,
        Critical
    }
}
