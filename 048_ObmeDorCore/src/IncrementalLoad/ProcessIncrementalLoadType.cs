/*
 * Adds FullLoad as a third option beside AddAndUpdate and AddOnly.
 */
namespace ObmeDor.Core.IncrementalLoad
{
    public enum ProcessIncrementalLoadType
    {
        AddAndUpdate,

        AddOnly,

        FullLoad
    }
}
