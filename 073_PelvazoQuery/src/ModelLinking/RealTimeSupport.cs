/*
 * Models a pipeline's real-time evaluation as one of three records, one carrying an unsupported
 * reason and one a skip reason, and pairs it with the pipeline name and optional resource id;
 * Match folds any of the three into a single value.
 */
using Pelvazo.Attributes;

namespace Pelvazo.Query.ModelLinking;

public record SupportsRealTime : IRealTimeSupport;

public record DoesNotSupportRealTime(UnsupportedRealTimeReason Reason) : IRealTimeSupport;

public record SkipsRealTime(SkipRealTimeReason Reason) : IRealTimeSupport;

public record RealTimePipelineResults(
    string Name,
    Guid? ResourceId,
    IRealTimeSupport EvaluatedSupport);


public static class RealTimeSupportExtensions
{
    [Pure]
    public static T Match<T>(
        this IRealTimeSupport support,
        [InstantHandle] Func<SupportsRealTime, T> supported,
        [InstantHandle] Func<DoesNotSupportRealTime, T> unsupported,
        [InstantHandle] Func<SkipsRealTime, T> skipped)
    {
        // Any other IRealTimeSupport implementation throws ArgumentOutOfRangeException.
        return support switch
        {
            SupportsRealTime supports => supported(supports),
            DoesNotSupportRealTime doesnt => unsupported(doesnt),
            SkipsRealTime skip => skipped(skip),
            _ => throw new ArgumentOutOfRangeException(nameof(support))
        };
    }
}
