/*
 * Records which dimensions, hierarchies and columns of a pipeline a resource relates to, and
 * whether it uses a count measure.
 */
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Validation.Pipeline;

namespace ObmeDor.UI.Controllers.Helper;

public record PipelineAnalyticsDependent(ResourceProperties ResourceProperties, IReadOnlyList<PipelineCubeObjectIdentifier> RelatedDimensions, IReadOnlyList<PipelineCubeObjectIdentifier> RelatedHierarchies,
    IReadOnlyList<PipelineCubeObjectIdentifier> RelatedColumns, bool IsUsingCountMeasure)
    {
    /// <summary>
    /// True if any of the three lists has an entry or the count measure flag is set; three empty
    /// lists with the flag false give false.
    /// </summary>
    public bool IsRelated => RelatedDimensions.Any() || RelatedHierarchies.Any() || RelatedColumns.Any() || IsUsingCountMeasure;
    }
