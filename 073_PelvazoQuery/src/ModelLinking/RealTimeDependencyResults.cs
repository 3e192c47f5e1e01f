/*
 * Pairs a name with exactly one of three real-time support outcomes.
 */
using OneOf;

namespace Pelvazo.Query.ModelLinking
{
    /// <summary>
    /// EvaluatedSupport holds one case at a time; branch on it with OneOf's Match or Switch.
    /// </summary>
    public record RealTimeDependencyResults(string Name,
        OneOf<SupportsRealTime,
        DoesNotSupportRealTime,
        SkipsRealTime> EvaluatedSupport);
}
