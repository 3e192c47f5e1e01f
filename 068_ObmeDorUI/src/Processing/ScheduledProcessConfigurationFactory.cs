/*
 * Builds a scheduled process configuration for a model by listing the published pipeline resources
 * below it, keeping only those that match the selected tags, and pairing those ids with the
 * schedule options.
 */
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing;

public class ScheduledProcessConfigurationFactory(ITaggedPipelineFilter taggedPipelineFilter, IContextualResourceService resourceService) : IScheduledProcessConfigurationFactory
{
    public IScheduledProcessConfiguration CreateScheduledProcessConfiguration(ScheduledProcessOptions scheduledProcessOptions, IModelResource modelResource)
    {
        // ToList runs the descendant search once, and the filter then works on that fixed list.
        var childPipelineProperties = resourceService
            .SearchDescendantResourceProperties(modelResource.Id, new CachedResourceTypeFilter<PublishedPipelineResource>())
            .ToList();
        // Only the pipelines found below this model can be kept, whatever tags are selected.
        var taggedPipelineIds = taggedPipelineFilter.FilterToTaggedPipelines(scheduledProcessOptions.SelectedTags, childPipelineProperties);
        return new ScheduledProcessConfiguration(scheduledProcessOptions, taggedPipelineIds);
    }
}
