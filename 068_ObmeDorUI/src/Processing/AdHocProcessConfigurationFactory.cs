/*
 * Builds a ModelProcessConfiguration from the ad-hoc process options chosen in the UI.
 * CreateAdHocProcessConfiguration first turns the selected tag names into PipelineTag values and
 * lets the tagged pipeline filter match them against the pipelines from the design-model provider.
 * It then feeds the view-model flags, the two parallelism limits from ModelProcessOptions and the
 * converted id lists into the configuration constructor by position. Cube actions are always empty
 * and all cubes are always included.
 */
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.DataSource.Schema;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing;

public class AdHocProcessConfigurationFactory : IAdHocProcessConfigurationFactory
{
    private readonly ITaggedPipelineFilter       taggedPipelineFilter;
    private readonly IDesignModelSubResourcePropertiesProvider designModelSubResourcePropertiesProvider;

    public AdHocProcessConfigurationFactory(ITaggedPipelineFilter taggedPipelineFilter,
                                            IDesignModelSubResourcePropertiesProvider designModelSubResourcePropertiesProvider)
    {
        this.taggedPipelineFilter                   =  taggedPipelineFilter;
        this.designModelSubResourcePropertiesProvider = designModelSubResourcePropertiesProvider;
    }

    public ModelProcessConfiguration CreateAdHocProcessConfiguration(
        AdHocProcessOptionsViewModel adHocProcessOptionsViewModel,
        ModelProcessOptions modelProcessOptions)
    {
        // The filter gets the tag list together with the full pipeline set from the provider. Its
        // result must be a sequence of DomainObjectId, because it is concatenated with the
        // explicitly selected ids below. An empty tag list is still passed through to the filter.
        var taggedPipelines = taggedPipelineFilter.FilterToTaggedPipelines(adHocProcessOptionsViewModel.PipelineSelection.SelectedTags.Select(t => new PipelineTag(t)).ToList(),
                                                                           designModelSubResourcePropertiesProvider.Pipelines);

        // Arguments are positional, so their order must match the ModelProcessConfiguration
        // constructor, and swapping two bools would compile silently. The second argument is true
        // only when both Publish and ProcessCube are set: Publish true with ProcessCube false
        // gives false. ProcessCube is also passed on its own later. The pipeline list is the
        // explicit ids plus the tagged ones, with Distinct dropping duplicates, so a pipeline that
        // is both selected and tagged appears once.
        return new ModelProcessConfiguration(adHocProcessOptionsViewModel.Publish,
                                             adHocProcessOptionsViewModel.Publish && adHocProcessOptionsViewModel.ProcessCube,
                                             adHocProcessOptionsViewModel.ProcessWarehouse,
                                             adHocProcessOptionsViewModel.MigrateSourceData,
                                             adHocProcessOptionsViewModel.SkipPreviouslyMigratedPipelines,
                                             adHocProcessOptionsViewModel.MaterializeResult,
                                             adHocProcessOptionsViewModel.ExcludeDependencies,
                                             adHocProcessOptionsViewModel.ProcessCube,
                                             adHocProcessOptionsViewModel.ProcessCubeOffline,
                                             adHocProcessOptionsViewModel.BackupCube,
                                             adHocProcessOptionsViewModel.ProcessDataLoadType,
                                             modelProcessOptions.MaxParallelMaterializeResult,
                                             modelProcessOptions.MaxParallelMaterializeSource,
                                             // For each selected tag, we get it's pipelines and union that with pipelines explicitly selected
                                             adHocProcessOptionsViewModel.PipelineSelection.SelectedPipelineIds.Select(id => new DomainObjectId(id))
                                                                         .Concat(taggedPipelines)
                                                                         .Distinct()
                                                                         .ToList(),
                                             adHocProcessOptionsViewModel.PipelineSelection.AllSelected,
                                             adHocProcessOptionsViewModel.DataScriptsSelection.SelectedIds.Select(id => new ProcessScriptId(id)).ToList(),
                                             adHocProcessOptionsViewModel.DataScriptsSelection.AllSelected,
                                             [], // CubeActionIds - empty for ad-hoc processing
                                             true, // For ad-hoc processing we always include all cubes
                                             adHocProcessOptionsViewModel.CompanySelection.SelectedCompanies.Select(id => new CompanyValue(id)).ToList(),
                                             adHocProcessOptionsViewModel.CompanySelection.AllSelected,
                                             adHocProcessOptionsViewModel.RunWarehouseMaintenance,
                                             adHocProcessOptionsViewModel.ReorganizeData);
    }
}
