using System;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// The calculations whose references the client adds to their models (written from
    /// ResourceManipulationController.AddCalculationReferences).
    /// </summary>
    [UsedInTypeScript]
    public record AddCalculationReferencesRequest(IEnumerable<Guid> ResourceIds);

    /// <summary>
    /// The resources to validate: the given ids, or without them the import held under StatePocketKey; only the
    /// resources to review on import when OnlyReviewableResources (written from ResourceManipulationController).
    /// </summary>
    [UsedInTypeScript]
    public record ValidateResourcesRequest(
        string StatePocketKey,
        IEnumerable<Guid> ResourceIds,
        bool OnlyReviewableResources,
        bool SkipNonQueryableConnection);

    /// <summary>
    /// A validation of the resources affected by a change to ChangedResourceIds (written from
    /// ResourceManipulationController.ValidateAffectedResources, which passes it as a ValidateResourcesRequest).
    /// </summary>
    [UsedInTypeScript]
    public record ValidateAffectedResourcesRequest(
        string StatePocketKey,
        IEnumerable<Guid> ResourceIds,
        bool OnlyReviewableResources,
        bool SkipNonQueryableConnection,
        IEnumerable<Guid> ChangedResourceIds)
        : ValidateResourcesRequest(StatePocketKey, ResourceIds, OnlyReviewableResources, SkipNonQueryableConnection);
}
