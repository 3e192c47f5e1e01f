using System.Collections.Generic;
using Pelvazo.Query.ModelLinking;

namespace ObmeDor.UI.Processing.OnDemandRefresh;

/// <summary>
/// Judgements about whether a pipeline is known to support on-demand refresh, covering reasons that
/// can't be exposed as object properties. Carries the unsupported and skip reasons calculated by
/// <see cref="PipelineOnDemandRefreshSupportEvaluator"/>.
/// </summary>
public record PipelineOnDemandRefreshReasons(
    IReadOnlyList<UnsupportedOnDemandRefreshReason> DoesNotSupportReasons,
    IReadOnlyList<SkipOnDemandRefreshReason> SkipsReasons)
{
    public static PipelineOnDemandRefreshReasons Unsupported(
        UnsupportedOnDemandRefreshReason reason) =>
        new([reason], []);

    public static PipelineOnDemandRefreshReasons Skipped(SkipOnDemandRefreshReason reason) =>
        new([], [reason]);

    /// <summary>
    /// Identity value for Merge; a new instance is built on every call.
    /// </summary>
    public static PipelineOnDemandRefreshReasons Empty() => new([], []);

    /// <summary>
    /// Concatenates first's reasons before second's and keeps duplicates, so two steps of the same
    /// kind report the same reason twice. Neither argument is modified, and both must be non-null.
    /// </summary>
    public static PipelineOnDemandRefreshReasons Merge(
        PipelineOnDemandRefreshReasons first,
        PipelineOnDemandRefreshReasons second)
    {
        IReadOnlyList<UnsupportedOnDemandRefreshReason> unsupportedReasons =
            [..first.DoesNotSupportReasons, ..second.DoesNotSupportReasons];

        IReadOnlyList<SkipOnDemandRefreshReason> skipReasons =
            [..first.SkipsReasons, ..second.SkipsReasons];

        return new PipelineOnDemandRefreshReasons(unsupportedReasons, skipReasons);
    }
}
