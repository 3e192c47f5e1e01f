using System.Collections.Generic;
using ObmeDor.CubeModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

/// <summary>
/// A summary of a resolved <c>EntityCategory</c> together with its numeric, temporal, event and location tags.
/// </summary>
public record EntityCategoryModel(
    EntityCategory                Category,
    IReadOnlyList<NumericEntityTag>  NumericTags,
    IReadOnlyList<TemporalEntityTag> TemporalTags,
    IReadOnlyList<EventEntityTag>    EventTags,
    IReadOnlyList<LocationEntityTag> LocationTags);
