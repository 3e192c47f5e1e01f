/*
 * Pairs the default incremental load type with the quick incremental load type for one pipeline.
 */
namespace ObmeDor.Core.IncrementalLoad
{
    public record IncrementalLoadTypeConfiguration(IncrementalLoadType DefaultIncrementalType, IncrementalLoadType QuickIncrementalType);
}
