/*
 * Carries date settings over from an existing solution folder to a newly deployed one. Each
 * pipeline under the new folder with a FromDateSettingsLoaderState loader is paired by
 * default-culture name with such a pipeline under the existing folder, and unmatched pipelines are
 * skipped. For each pair, the new pipeline's calendar hierarchy analytics are deleted and the old
 * date and global filter settings are copied in. The change is then cascaded through
 * ISolutionUpgradeScopedActions for the single model under the new folder, and the pipeline is
 * saved.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UI.Resources;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

[InstancePerDependency]
public class SolutionUpgradeDatePipelineConfigurer(ILogger logger,
    IInsecureResourceService insecureResourceService,
    IResourceRepository resourceRepository,
    ISolutionUpgradeScopedActions solutionUpgradeScopedActions,
    IFromDateSettingsStagingSchemaTransformer stagingSchemaTransformer,
    IDeleteCalendarHierarchyUpdater deleteCalendarHierarchyUpdater) : ISolutionUpgradeDatePipelineConfigurer
{
    public void ConfigureDatePipelines(Folder existingFolder, Folder newFolder)
    {
        // Single() throws when the new folder holds no model or more than one, so that failure
        // happens before any pipeline is touched.
        var modelResource = FindModelResource(newFolder);

        // Unmatched pipelines come back as null and NotNull drops them; the tuple is (New,
        // Existing), which is why Item2 is passed as the existing pipeline.
        FindDatePipelines(newFolder)
            .Select(newPipeline => TryMatchToExistingPipeline(existingFolder, newPipeline))
            .NotNull()
            .ForEach(matchedPipeline => CopyDateSettings(modelResource, matchedPipeline.Item2, matchedPipeline.Item1));
    }

    private void CopyDateSettings(ModelResource modelResource, PipelineResource existingPipeline, PipelineResource newPipeline)
    {
        var existingLoader = (FromDateSettingsLoaderState)existingPipeline.Data.Loader;
        var newLoader = (FromDateSettingsLoaderState)newPipeline.Data.Loader;
        // Captured before DateSettings is replaced, so these are the staging column ids from the
        // new pipeline's own settings, which CascadeDatePipelineSettings uses as the previous ids.
        var columnsIds = stagingSchemaTransformer
            .GetStagingSchema(newLoader)
            .Columns.Select(c => c.Id).ToArray();

        // Must run before the assignment below, because it walks the new loader's current calendar
        // hierarchies and deletes their analytics by id.
        RemoveCalendarHierarchyAnalytics(newPipeline, newLoader);

        // The whole DateSettings is taken over, but only three global filter fields are copied
        // onto the new loader's filter settings.
        newLoader.DateSettings = existingLoader.DateSettings;
        newLoader.GlobalDateFilterSettings.Enabled = existingLoader.GlobalDateFilterSettings.Enabled;
        newLoader.GlobalDateFilterSettings.StartDate = existingLoader.GlobalDateFilterSettings.StartDate;
        newLoader.GlobalDateFilterSettings.EndDate = existingLoader.GlobalDateFilterSettings.EndDate;
        solutionUpgradeScopedActions.CascadeDatePipelineSettings(modelResource, newPipeline, columnsIds);

        logger.Information("Copied date pipeline settings from {ExistingPipeline} to {NewPipeline}",
            existingPipeline.Name.DefaultCultureValue,
            newPipeline.Name.DefaultCultureValue);

        resourceRepository.SystemSave(newPipeline);
    }

    private void RemoveCalendarHierarchyAnalytics(PipelineResource pipeline, FromDateSettingsLoaderState loader)
    {
        loader.DateSettings.CalendarHierarchies.ForEach(calendar =>
            deleteCalendarHierarchyUpdater.DeleteCalendarHierarchy(pipeline.Data.Analytics, calendar.Id));
    }

    private (PipelineResource New, PipelineResource Existing)? TryMatchToExistingPipeline(Folder existingFolder, PipelineResource newPipeline)
    {
        var searchFilter = new ResourceNameFilter(newPipeline.Name.DefaultCultureValue);
        // When several existing pipelines pass the name filter, the first one with a date-settings
        // loader is used.
        return insecureResourceService.SearchDescendantResources(existingFolder.Id, ResourceTypeFilter.For<PipelineResource>(), searchFilter)
            .OfType<PipelineResource>()
            .FirstOrDefault(p => p.Data.Loader is FromDateSettingsLoaderState)
            .SafeNullable(pr => (newPipeline, pr));
    }

    private IReadOnlyList<PipelineResource> FindDatePipelines(Folder folder)
        => insecureResourceService.SearchDescendantResourcesOfType<PipelineResource>(folder.Id)
            .Where(p => p.Data.Loader is FromDateSettingsLoaderState)
            .ToArray();

    private ModelResource FindModelResource(Folder folder) =>
        insecureResourceService.SearchDescendantResources(folder.Id, ResourceTypeFilter.For<ModelResource>())
            .OfType<ModelResource>()
            .Single();
}
