/*
 * Holds the cube objects one pipeline creates, plus a set of its dimension names built once from
 * Dimensions.
 */
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using Pelvazo.Collections;

namespace ObmeDor.UI.Controllers.Helper.CubeObjects;

public record PipelineCubeObjectCollection(
    Maybe<PipelineCubeObjectIdentifier> MeasureGroup,
    IReadOnlyCollection<PipelineCubeObjectIdentifier> Measures,
    IReadOnlyCollection<PipelineCubeObjectIdentifier> Dimensions,
    IReadOnlyCollection<PipelineCubeObjectIdentifier> Hierarchies,
    IReadOnlyCollection<PipelineCubeObjectIdentifier> Attributes)
{
    /// <summary>
    /// Ignores case, so "Sales" and "sales" both match the same dimension.
    /// </summary>
    public HashSet<string> DimensionNames { get; } = Dimensions.ToHashSet(d => d.Name, StringComparer.OrdinalIgnoreCase);
}
