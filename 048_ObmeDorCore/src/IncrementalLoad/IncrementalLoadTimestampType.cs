/*
 * Two timestamp types, AddAndUpdate and AddOnly, with values 0 and 1.
 */
namespace ObmeDor.Core.IncrementalLoad
{
    public enum IncrementalLoadTimestampType
    {
        AddAndUpdate,
        AddOnly
    }
}
