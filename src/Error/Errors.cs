/*
 * Error kinds a caller names when it builds an error Result.
 */
namespace Welririx.Error
{
    public enum Errors
    {
        ItemNotFound
    }
}
