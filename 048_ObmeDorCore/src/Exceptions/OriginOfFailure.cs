/*
 * Where a failure arose; Source is 0, so it is the default value.
 */
namespace ObmeDor.Core.Exceptions
{
    public enum OriginOfFailure
    {
        Source,
        Warehouse,
    }
}
