/*
 * Builds the summary tree for a model resource from the resource and its related sub-resources.
 * BuildSummary is the entry point: it awaits ResourceSummary and wraps the resulting node sequence
 * through the node factory. ResourceSummary starts six category builds together, awaits them all,
 * and then interleaves their results with sections built synchronously: model settings, process
 * configurations, user parameters and modules. Every category sorts its sub-resources by
 * default-culture name and hands each one to the injected resource builder. Apart from its
 * injected collaborators, the class holds no state.
 */
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Security;
using ObmeDor.Core.Source;
using ObmeDor.UI.Models;
using ObmeDor.UI.Models.ModelProcess;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Client.ModelResource.Collation;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Threading.Tasks;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
namespace ObmeDor.UI.Resources.SummaryBuilders;

/// <summary>
/// The constraint lets one type argument serve as a JSON resource of model state, for Properties
/// and Data, and as a model resource base, for Modules and the model-server reference.
/// </summary>
public abstract class ModelSummaryBuilder<TModelResource> : AsyncResourceSummaryBuilder<TModelResource>
    where TModelResource : JsonResource<IModelState>?, IModelResourceBase
{
    private readonly IResourcePropertiesSummaryBuilder propertiesBuilder;

    /// <summary>
    /// Renders each individual sub-resource inside the category nodes. It is called once per
    /// resource, concurrently within a category.
    /// </summary>
    private readonly IAsyncResourceSummaryBuilder resourceBuilder;

    /// <summary>
    /// Called once for each of the model's process configurations, with all pipelines, scripts and
    /// data sources, so it can resolve their references.
    /// </summary>
    private readonly IProcessConfigurationSummaryBuilder processConfigurationBuilder;

    /// <summary>
    /// Its result is concatenated rather than appended, so it contributes a sequence of top-level
    /// nodes instead of a single one.
    /// </summary>
    private readonly IUserParameterProviderSummaryBuilder parameterProviderBuilder;

    private readonly IResourceNodeFactory resourceNodeFactory;

    private readonly ITimeZoneProvider timeZoneProvider;

    private readonly ICulturesProvider culturesProvider;

    /// <summary>
    /// Turns the model's last known collation into the display string for the Collation row.
    /// </summary>
    private readonly ICollationFormatter collationFormatter;

    protected ModelSummaryBuilder(
        IResourcePropertiesSummaryBuilder propertiesBuilder,
        IAsyncResourceSummaryBuilder resourceBuilder,
        IProcessConfigurationSummaryBuilder processConfigurationBuilder,
        IUserParameterProviderSummaryBuilder parameterProviderBuilder,
        IResourceNodeFactory resourceNodeFactory,
        ITimeZoneProvider timeZoneProvider,
        ICulturesProvider culturesProvider,
        ICollationFormatter collationFormatter)
    {
        this.propertiesBuilder = propertiesBuilder;
        this.resourceBuilder = resourceBuilder;
        this.processConfigurationBuilder = processConfigurationBuilder;
        this.parameterProviderBuilder = parameterProviderBuilder;
        this.resourceNodeFactory = resourceNodeFactory;
        this.timeZoneProvider = timeZoneProvider;
        this.culturesProvider = culturesProvider;
        this.collationFormatter = collationFormatter;
    }

    /// <summary>
    /// The collections are passed through unchanged. The cancellation token reaches only the
    /// asynchronous category builds; the synchronous sections ignore it.
    /// </summary>
    protected async Task<ResourceNode> BuildSummary(
        TModelResource item,
        ISummaryResourceProvider resourceProvider,
        IReadOnlyCollection<JsonResource<IPipelineState>?> pipelines,
        IReadOnlyCollection<JsonResource<IDataSourceState>?> dataSources,
        IReadOnlyCollection<JsonResource<IMutableProcessScriptState>?> processScripts,
        IReadOnlyCollection<JsonResource<IModelRoleState>?> modelRoles,
        IReadOnlyCollection<JsonResource<ICommonPipelineDefinitionState>?> commonPipelineDefinitions,
        IReadOnlyCollection<GarmeFen.Core.Resources.Resource> reportingCalculations,
        CancellationToken cancellationToken)
    {
        return this.resourceNodeFactory.Create(
            item,
            await this.ResourceSummary(
                    item,
                    pipelines,
                    dataSources,
                    processScripts,
                    modelRoles,
                    commonPipelineDefinitions,
                    reportingCalculations,
                    resourceProvider,
                    cancellationToken)
                .ConfigureAwait(false));
    }

    private async Task<IEnumerable<ISummaryNode>> ResourceSummary(
        TModelResource modelResource,
        IReadOnlyCollection<JsonResource<IPipelineState>?> pipelineResources,
        IReadOnlyCollection<JsonResource<IDataSourceState>?> dataSourceResources,
        IReadOnlyCollection<JsonResource<IMutableProcessScriptState>?> processScriptResources,
        IReadOnlyCollection<JsonResource<IModelRoleState>?> modelRoleResources,
        IReadOnlyCollection<JsonResource<ICommonPipelineDefinitionState>?> commonPipelineDefinitionResources,
        IReadOnlyCollection<Resource> calculations,
        ISummaryResourceProvider resourceProvider,
        CancellationToken cancellationToken)
    {
        // The six calls all start before anything is awaited, and the tuple WhenAll waits for
        // every one of them. Results come back in tuple order, whatever the completion order, and
        // a fault in any one faults the whole await.
        var (dataSources, pipelines, databaseScripts, modelRoles, commonPipelines, reportCalcs) = await
            (this.DataSources(dataSourceResources, resourceProvider, cancellationToken),
                this.Pipelines(pipelineResources, resourceProvider, cancellationToken),
                this.DatabaseScripts(processScriptResources, resourceProvider, cancellationToken),
                this.ModelRoles(modelRoleResources, resourceProvider, cancellationToken),
                this.CommonPipelineDefinitions(commonPipelineDefinitionResources, resourceProvider, cancellationToken),
                this.ReportingCalculations(calculations, resourceProvider, cancellationToken)).WhenAll()
            .ConfigureAwait(false);

        // This sets the section order of the finished summary: resource properties, then the model
        // settings table, data sources, pipelines, process configurations, database scripts, user
        // parameters, roles, common pipelines, reporting calculations, and modules.
        return this.propertiesBuilder.Build(modelResource.Properties)
            .Append(new TableNode(this.ModelProperties(modelResource)))
            .Append(dataSources)
            .Append(pipelines)
            .Append(this.ProcessConfigurations(modelResource, pipelineResources, processScriptResources, dataSourceResources, resourceProvider))
            .Append(databaseScripts)
            .Concat(this.parameterProviderBuilder.Build(modelResource.Data))
            .Append(modelRoles)
            .Append(commonPipelines)
            .Append(reportCalcs)
            .Append(Modules(modelResource)
        );
    }

    /// <summary>
    /// This is an iterator, so none of these lookups run until the row sequence is enumerated. Rows
    /// appear in the order they are yielded.
    /// </summary>
    private IEnumerable<ITableRowNode> ModelProperties(TModelResource modelResource)
    {
        var model = modelResource.Data;

        // Deployment type is the only enum row shown through its localized text.
        yield return new PropertyRowNode(
            ModelText.DeploymentType,
            new ValueNode(GetDeploymentType(modelResource).GetLocalized()));

        yield return new PropertyRowNode(ModellerText.Database_DatabaseName, new StringNode(model.DatabaseName));

        yield return new PropertyRowNode(ModelText.ODataEnabled_Summary, new BooleanNode(model.EnableOData));

        yield return new PropertyRowNode(ModelText.SkipOfflineDataSourcesWhenProcessing, new BooleanNode(model.ProcessOptions.SkipOfflineDataSourcesWhenProcessing));

        yield return new PropertyRowNode(ModelCollationText.Collation, new StringNode(this.collationFormatter.FormatCollation(model.LastKnownCollation)));

        // Both parallelism limits are formatted with the current formatting culture.
        yield return new PropertyRowNode(ModelText.MaxParallelMaterializeSource, new ValueNode(model.ProcessOptions.MaxParallelMaterializeSource.ToString(CurrentCultures.Formatting)));
        
        yield return new PropertyRowNode(ModelText.MaxParallelMaterializeResult, new ValueNode(model.ProcessOptions.MaxParallelMaterializeResult.ToString(CurrentCultures.Formatting)));

        // This uses the enum's plain ToString, so the row shows the member name without
        // localization.
        yield return new PropertyRowNode(ModelText.CompatibilityMode, new ValueNode(model.ProcessOptions.CompatibilityMode.ToString()));

        yield return new PropertyRowNode(ModelText.Profiling_SectionHeading, ProfilingSectionProperties(model));

        // The stored time zone id is resolved through the provider, and the row shows the BCL
        // TimeZoneInfo display name.
        yield return new PropertyRowNode(ModelText.TimeZone, new ValueNode(this.timeZoneProvider.GetTimeZoneInfo(model.TimeZoneId).Bcl.DisplayName));

        // First matches culture names with ordinal string equality. If no culture has
        // DefaultCultureName, it throws InvalidOperationException while the rows are enumerated.
        yield return new PropertyRowNode(
            ModelText.DefaultLanguage,
            new ValueNode(this.culturesProvider.AllCultures.First(c => c.Name == model.DefaultCultureName).NativeName));

        yield return new PropertyRowNode(ModelText.DeployCalculations, new BooleanNode(model.DeployCalculations));

        // Measure naming applies only to tabular deployment (any layer but Multidimensional, as in
        // SupportsTabularDeployment); a multidimensional model leaves the row out.
        if (model.SemanticLayerType is not SemanticLayerType.Multidimensional)
        {
            // The literals "Default" and "Legacy" are written directly into the row, not taken
            // from localized text.
            yield return new PropertyRowNode(
                ModelText.MeasureNaming,
                new ValueNode(model.MeasuresHaveNamePriorityInTabular ? "Default" : "Legacy"));
        }

        yield return new PropertyRowNode(ModelText.OptimizedForWarehouseReporting, new BooleanNode(model.OptimizeForWarehouseReporting));
    }

    /// <summary>
    /// Profiling options are nested as a single inline list inside the profiling heading row, with
    /// one property in it for now.
    /// </summary>
    private static IEnumerable<ISummaryNode> ProfilingSectionProperties(IModelState model)
    {
        yield return new InlineListNode(
            true,
            new PropertyNode(
                ModelText.ProfileFromProcessedDataIfAvailable,
                new BooleanNode(model.ProfileOptions.UseProcessedDataIfAvailable)));
    }

    /// <summary>
    /// The return type is Enum because the result is either a dimensional or a tabular deployment
    /// enum. Example: with the switch on, ForceWarehouseOnly false, and a readable server resource
    /// whose cube engine is Tabular, the result is DatabaseAndTabular. If that engine is anything
    /// else, or the reference or its readable resource is null, the result is
    /// DatabaseAndDimensional.
    /// </summary>
    private static Enum GetDeploymentType(IModelResourceBase modelResource)
    {
        // With the tabular UI switch off, a tabular engine is never reported.
        if (!ModellerSwitch.ShowTabularUISettings.Enabled)
        {
            return GetDeploymentTypeLegacy(modelResource.Data);
        }

        // A warehouse-only model reports Database before any server reference is read.
        if (modelResource.Data.ForceWarehouseOnly)
        {
            return DimensionalModelDeploymentType.Database;
        }

        // The null-conditional chain turns a missing reference into a failed pattern match, not an
        // exception, so such models count as dimensional.
        return modelResource.ModelServerResourceReference?.ResourceForRead?.Data.Cube.StorageEngine
            is StorageEngine.Tabular
            ? TabularModelDeploymentType.DatabaseAndTabular
            : DimensionalModelDeploymentType.DatabaseAndDimensional;
    }

    /// <summary>
    /// This only distinguishes warehouse-only from dimensional, so the result is never tabular.
    /// </summary>
    private static DimensionalModelDeploymentType GetDeploymentTypeLegacy(IModelState state)
    {
        if (state.ForceWarehouseOnly)
        {
            return DimensionalModelDeploymentType.Database;
        }

        return DimensionalModelDeploymentType.DatabaseAndDimensional;
    }

    private async Task<ISummaryNode> DataSources(
        IEnumerable<JsonResource<IDataSourceState>?> dataSources,
        ISummaryResourceProvider resourceProvider,
        CancellationToken cancellationToken)
    {
        return await this.CreateCategoryNode(ModelText.DataSources, dataSources, resourceProvider, cancellationToken)
            .ConfigureAwait(false);
    }

    private async Task<ISummaryNode> Pipelines(
        IEnumerable<JsonResource<IPipelineState>?> pipelines,
        ISummaryResourceProvider resourceProvider,
        CancellationToken cancellationToken)
    {
        return await this.CreateCategoryNode(ModelText.Pipelines, pipelines, resourceProvider, cancellationToken)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// This runs synchronously, outside the concurrent group. Configurations are ordered by Name
    /// with the default string comparer. Unlike CreateCategoryNode, this always passes items to the
    /// constructor, even when there are none.
    /// </summary>
    private ISummaryNode ProcessConfigurations(
        IModelResourceBase model,
        IReadOnlyCollection<JsonResource<IPipelineState>?> pipelineResources,
        IEnumerable<JsonResource<IMutableProcessScriptState>?> scripts,
        IEnumerable<JsonResource<IDataSourceState>?> datasources,
        ISummaryResourceProvider resourceProvider)
    {
        var items = model.Data.ProcessConfigurations.OrderBy(c => c.Name)
            .Select(c => this.processConfigurationBuilder.Build(c, model, pipelineResources, scripts, datasources, resourceProvider));

        return new CategoryNode(ModelText.ProcessConfigurations, items);
    }

    private async Task<ISummaryNode> DatabaseScripts(IEnumerable<JsonResource<IMutableProcessScriptState>?> processScripts, ISummaryResourceProvider resourceProvider, CancellationToken cancellationToken)
    {
        return await this.CreateCategoryNode(ModelText.DatabaseScripts, processScripts, resourceProvider, cancellationToken).ConfigureAwait(false);
    }

    private async Task<ISummaryNode> ModelRoles(IEnumerable<JsonResource<IModelRoleState>?> modelRoles, ISummaryResourceProvider resourceProvider, CancellationToken cancellationToken)
    {
        return await this.CreateCategoryNode(ModelText.Roles, modelRoles, resourceProvider, cancellationToken).ConfigureAwait(false);
    }

    private async Task<ISummaryNode> CommonPipelineDefinitions(IEnumerable<JsonResource<ICommonPipelineDefinitionState>?> commonPipelineDefinitions, ISummaryResourceProvider resourceProvider, CancellationToken cancellationToken)
    {
        return await this.CreateCategoryNode(ModelText.CommonPipelineDefinitions, commonPipelineDefinitions, resourceProvider, cancellationToken).ConfigureAwait(false);
    }

    private async Task<ISummaryNode> ReportingCalculations(IEnumerable<Resource> calculations, ISummaryResourceProvider resourceProvider, CancellationToken cancellationToken)
    {
        return await this.CreateCategoryNode(ModelText.ReportingCalculations, calculations, resourceProvider, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Modules keep the model's own order rather than being sorted. Each one becomes one table row
    /// headed by its name.
    /// </summary>
    private static ISummaryNode Modules(TModelResource item)
    {
        return new CategoryNode(
            ModelText.Modules,
            new TableNode(item.Modules.Select(ModuleSummary))
        );
    }

    private static ITableRowNode ModuleSummary(
        ModelModuleInfo module)
    {
        var title = module.Name;
        
        // NullIfEmpty and Maybe produce zero or one description node, which the spread inserts.
        // Example: an empty Description gives a list of two property nodes, while "Sales" gives
        // three, with the description first.
        IEnumerable<ISummaryNode> modulePropertyValues =
        [
            .. module.Description.NullIfEmpty().Maybe(description => new StringNode(description)),
            new PropertyNode(
                ModelText.ModulesTableColumn_DimensionBrowser,
                new BooleanNode(module.DimensionBrowser)),
            new PropertyNode(
                ModelText.ModulesTableColumn_SolutionDeployment,
                new BooleanNode(module.ShowInSolutionDeployment)),
        ];

        return new PropertyRowNode(title, new ListNode(modulePropertyValues, true));
    }

    /// <summary>
    /// An empty list yields a category with no content, so the summary shows the heading alone
    /// rather than an empty list.
    /// </summary>
    private static CategoryNode CreateCategoryNode(string category, IReadOnlyList<ISummaryNode> summaryNodes)
    {
        if (summaryNodes.Any())
        {
            return new CategoryNode(category, new ListNode(summaryNodes, false));
        }

        return new CategoryNode(category);
    }

    private async Task<ISummaryNode> CreateCategoryNode<TSubResource>(
        string category,
        IEnumerable<TSubResource> resources,
        ISummaryResourceProvider resourceProvider,
        CancellationToken cancellationToken)
        where TSubResource : GarmeFen.Core.Resources.Resource
    {
        // Yield makes the method return an incomplete task to ResourceSummary before it sorts or
        // calls Build. All six category tasks therefore exist before their work begins, and the
        // rest continues on the current synchronization context or the thread pool.
        await Task.Yield();

        var c = category;
        // Every Build call starts before any is awaited. The array WhenAll returns keeps the
        // name-sorted order whatever the completion order, and a single failed Build faults the
        // category.
        var nodes = await Task.WhenAll(resources
                .OrderBy(p => p.Name.DefaultCultureValue)
                .Select(resource => this.resourceBuilder.Build(resource, resourceProvider, cancellationToken)))
            .ConfigureAwait(false);
        return CreateCategoryNode(c, nodes);
    }
}
