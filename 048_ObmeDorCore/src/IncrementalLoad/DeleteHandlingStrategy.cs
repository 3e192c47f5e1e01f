/*
 * Three ways to handle deletes; IgnoreDeletes is 0, so a field left unassigned ignores deletes.
 */
namespace ObmeDor.Core.IncrementalLoad
{
    public enum DeleteHandlingStrategy
    {
        IgnoreDeletes,
        PreferDeletes,
        EnforceDeletes
    }
}
