/*
 * Filters pipeline resource properties by tags and returns the ids of the pipelines it keeps.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Processing;

public interface ITaggedPipelineFilter
{
    IReadOnlyList<DomainObjectId> FilterToTaggedPipelines(IReadOnlyList<PipelineTag> tags, IEnumerable<ResourceProperties> pipelines);
}
