/*
 * Defines the refresh outcome records and Match helpers that route an on-demand refresh support
 * value or a refresh result to one of three callbacks by its runtime type. A type outside the
 * three listed, or null, falls to the discard arm and throws ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace Pelvazo.Query.ModelLinking;

public static class PipelineOnDemandRefreshSupportExtensions
{
    /// <summary>
    /// Calls exactly one callback and returns its result; a PipelineSkipsOnDemandRefresh, for
    /// example, goes to skipped while the other two are never invoked.
    /// </summary>
    [Pure]
    public static T Match<T>(this IPipelineOnDemandRefreshSupport support,
        [InstantHandle] Func<PipelineSupportsOnDemandRefresh, T> supported,
        [InstantHandle] Func<PipelineDoesNotSupportOnDemandRefresh, T> unsupported,
        [InstantHandle] Func<PipelineSkipsOnDemandRefresh, T> skipped) =>
        support switch
        {
            PipelineSupportsOnDemandRefresh value        => supported(value),
            PipelineDoesNotSupportOnDemandRefresh result => unsupported(result),
            PipelineSkipsOnDemandRefresh skip            => skipped(skip),
            _                                            => throw new ArgumentOutOfRangeException(nameof(support)),
        };
}

/// <summary>
/// Lists each pipeline that could not refresh together with its reason.
/// </summary>
public record FailedEvaluation(IReadOnlyList<(string Pipeline, string Reason)> UnsupportedPipelines) : IRefreshResult;

/// <summary>
/// Carries the reason processing failed.
/// </summary>
public record FailedProcessing(RefreshFailedProcessingReason FailureReason) : IRefreshResult;

/// <summary>
/// Has no data, so by record equality any two instances compare equal.
/// </summary>
public record SuccessfulRefresh : IRefreshResult;

public static class RefreshResultExtensions
{
    [Pure]
    public static T Match<T>(this IRefreshResult refreshResult,
        [InstantHandle] Func<FailedEvaluation, T> failedEvaluation,
        [InstantHandle] Func<FailedProcessing, T> failedProcessing,
        [InstantHandle] Func<SuccessfulRefresh, T> successful) =>
        refreshResult switch
        {
            FailedEvaluation result   => failedEvaluation(result),
            FailedProcessing result   => failedProcessing(result),
            SuccessfulRefresh success => successful(success),
            _                         => throw new ArgumentOutOfRangeException(nameof(refreshResult)),
        };
}
