/*
 * Gives ISourceMaterializationPlan a two-way match: a load plan goes to the load function, a skip
 * plan to the skip function, and any other plan throws ArgumentOutOfRangeException.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.IncrementalLoad;

public static class SourceMaterializationPlanExtensions
{
    [Pure]
    public static T Match<T>(
        this ISourceMaterializationPlan plan, 
        [InstantHandle] Func<ISourceLoadPlan, T> load, 
        [InstantHandle] Func<SkipSourceMaterializationPlan, T> skip)
    =>
        plan switch
        {
            ISourceLoadPlan loadPlan => load(loadPlan),
            SkipSourceMaterializationPlan skipPlan => skip(skipPlan),
            _ => throw new ArgumentOutOfRangeException(nameof(plan)),
        };

}
