/*
 * Two incremental load modes, with AddAndUpdate at 0 as the default.
 */
namespace ObmeDor.SerializationModel
{
    public enum SIncrementalLoadType
    {
        AddAndUpdate,
        Add
    }
}
