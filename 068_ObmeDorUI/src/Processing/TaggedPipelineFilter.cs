/*
 * Picks, from a set of pipeline resource properties, the ids of the pipelines that carry at least
 * one of the given tags. Tags are read per pipeline through the tags provider. Pipeline ids are
 * taken from the wrapped extended properties.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Processing;

public class TaggedPipelineFilter : ITaggedPipelineFilter
{
    private readonly IResourceTagsProvider resourceTagsProvider;

    public TaggedPipelineFilter(IResourceTagsProvider resourceTagsProvider)
    {
        this.resourceTagsProvider = resourceTagsProvider;
    }

    public IReadOnlyList<DomainObjectId> FilterToTaggedPipelines(IReadOnlyList<PipelineTag> tags,
        IEnumerable<ResourceProperties> pipelines)
    {
        // With no tags the result is empty, not the full pipeline list, so an empty tag filter
        // selects nothing.
        if (tags.None())
            return new List<DomainObjectId>();

        // Only the tag values are compared. Intersect uses default string equality, so matching is
        // case-sensitive.
        var tagsValues = tags.Select(tag => tag.Value).ToList();
        return
            pipelines
                .Where(pipelineProperties => PipelineIsInTagList(pipelineProperties, tagsValues))
                .Select(pipelineProperties => ((SerializableUnknownType<object>)pipelineProperties.ExtendedProperties)
                    .Value)
                .OfType<PipelineResourceProperties>()
                .Select(pipeline => new DomainObjectId(pipeline.PipelineId))
                .ToList();
    }

    private bool PipelineIsInTagList(ResourceProperties pipelineProperties, IEnumerable<string> tagsValues)
    {
        return resourceTagsProvider.Tags(pipelineProperties).Intersect(tagsValues).Any();
    }
}
