/*
 * Lists four database options used by pipeline summary code.
 */
namespace ObmeDor.UI.Models.Pipeline
{
    internal enum DatabaseOptionSummaryOption
    {
        ShouldMaterialize,
        PerformIncrementalLoad,
        SynchronizeDeletes,
        EnforceUniqueness
    }
}
