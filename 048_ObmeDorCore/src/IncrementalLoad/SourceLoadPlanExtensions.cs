/*
 * Sends an ISourceLoadPlan to exactly one of five callbacks, chosen by the plan's runtime type.
 * This gives callers a match over the known plan kinds without writing their own type switch.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.IncrementalLoad;
public static class SourceLoadPlanExtensions
{
    public static void Switch(
        this ISourceLoadPlan plan,
        [InstantHandle]
        Action<FullLoadSourceLoadPlan> fullLoad,
        [InstantHandle]
        Action<FullLoadWithPartitionSourceLoadPlan> fullLoadWithPartition,
        [InstantHandle]
        Action<IncrementalSourceLoadPlan> incremental,
        [InstantHandle]
        Action<IncrementalWithDeletesSourceLoadPlan> incrementalWithDeletes,
        [InstantHandle]
        Action<PartitionedSourceLoadPlan> partitioned
        )
    {
        // Cases are tested top to bottom and the first matching type wins. A null plan or any
        // other implementation falls through to the exception.
        switch (plan)
        {
            case FullLoadSourceLoadPlan x:
                fullLoad(x);
                break;
            case FullLoadWithPartitionSourceLoadPlan x:
                fullLoadWithPartition(x);
                break;
            case IncrementalSourceLoadPlan x:
                incremental(x);
                break;
            case IncrementalWithDeletesSourceLoadPlan x:
                incrementalWithDeletes(x);
                break;
            case PartitionedSourceLoadPlan x:
                partitioned(x);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(plan));
        }
    }
}
