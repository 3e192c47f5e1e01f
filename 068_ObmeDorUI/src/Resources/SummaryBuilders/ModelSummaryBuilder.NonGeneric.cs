/*
 * Builds the summary tree for a model resource: a root node whose children are the model's
 * properties, a settings table, one category per kind of related resource, its process
 * configurations and its parameters. BuildSummary hands everything to ResourceSummary, which
 * starts the six asynchronous category builds first and then awaits them while concatenating the
 * sections in a fixed order. Each asynchronous category sorts its resources by default-culture
 * name, summarises them all concurrently through the injected resource builder, and wraps the
 * results in a category node. Process configurations and parameters are built synchronously, the
 * parameters through a private adapter over the model state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Security;
using ObmeDor.Core.Source;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models;
using ObmeDor.UI.Models.ModelProcess;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.UI.Client;
using ObmeDor.UI.Client.ModelResource.Collation;

namespace ObmeDor.UI.Resources.SummaryBuilders;

public class ModelSummaryBuilder
{
    private readonly ISummaryBuilder<ResourceProperties>                   propertiesBuilder;
    private readonly IAsyncResourceSummaryBuilder                          resourceBuilder;
    private readonly IProcessConfigurationSummaryBuilder                   processConfigurationBuilder;
    private readonly ISummaryBuilder<IParameterProvider>                   parameterProviderBuilder;
    private readonly IResourceNodeFactory                                  resourceNodeFactory;
    /// <summary>
    /// May be null, because the constructor marks it optional; ModelProperties then shows an empty
    /// collation string instead of failing.
    /// </summary>
    private readonly ICollationFormatter?                                  collationFormatter;

    public ModelSummaryBuilder(
        ISummaryBuilder<ResourceProperties> propertiesBuilder,
        IAsyncResourceSummaryBuilder resourceBuilder,
        IProcessConfigurationSummaryBuilder processConfigurationBuilder,
        ISummaryBuilder<IParameterProvider> parameterProviderBuilder,
        IResourceNodeFactory resourceNodeFactory,
        [Optional] ICollationFormatter? collationFormatter)
    {
        this.propertiesBuilder           = propertiesBuilder;
        this.resourceBuilder             = resourceBuilder;
        this.processConfigurationBuilder = processConfigurationBuilder;
        this.parameterProviderBuilder    = parameterProviderBuilder;
        this.resourceNodeFactory         = resourceNodeFactory;
        this.collationFormatter         = collationFormatter;
    }       

    /// <summary>
    /// Every sub-builder gets the same resourceProvider and cancellation token, and the factory
    /// turns the item plus the child sequence from ResourceSummary into the root node.
    /// </summary>
    public async Task<ResourceNode> BuildSummary<TModelResource>(
        TModelResource item, 
        ISummaryResourceProvider resourceProvider, 
        IReadOnlyCollection<JsonResource<IPipelineState>> pipelines, 
        IReadOnlyCollection<JsonResource<IDataSourceState>> dataSources, 
        IReadOnlyCollection<JsonResource<IMutableProcessScriptState>> processScripts, 
        IReadOnlyCollection<JsonResource<IModelRoleState>> modelRoles,
        IReadOnlyCollection<JsonResource<ICommonPipelineDefinitionState>> commonPipelineDefinitions,
        IReadOnlyCollection<Resource> reportingCalculations,
        CancellationToken cancellationToken)
        where TModelResource : JsonResource<IModelState>, IModelResourceBase
    {
        return resourceNodeFactory.Create(
            item,
            await ResourceSummary(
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

    private async Task<IEnumerable<ISummaryNode>> ResourceSummary<TModelResource>(
        TModelResource modelResource, 
        IReadOnlyCollection<JsonResource<IPipelineState>> pipelineResources, 
        IReadOnlyCollection<JsonResource<IDataSourceState>> dataSourceResources,
        IReadOnlyCollection<JsonResource<IMutableProcessScriptState>> processScriptResources, 
        IReadOnlyCollection<JsonResource<IModelRoleState>> modelRoleResources,
        IReadOnlyCollection<JsonResource<ICommonPipelineDefinitionState>> commonPipelineDefinitionResources,
        IReadOnlyCollection<Resource> calculations,
        ISummaryResourceProvider resourceProvider,
        CancellationToken cancellationToken)
        where TModelResource :JsonResource<IModelState>, IModelResourceBase
    {
        // These six calls start their work here, before anything is awaited, so the resource
        // summaries can run at the same time; awaiting them later inside the Concat chain still
        // places each result in its fixed slot, whatever order they finish in.
        var dataSourcesSummary = DataSources(dataSourceResources, resourceProvider, cancellationToken);
        var pipelinesSummary = Pipelines(pipelineResources, resourceProvider, cancellationToken);
        var databaseScriptsSummary = DatabaseScripts(processScriptResources, resourceProvider, cancellationToken);
        var modelRoles = ModelRoles(modelRoleResources, resourceProvider, cancellationToken);
        var commonPipelineDefinitions = CommonPipelineDefinitions(commonPipelineDefinitionResources, resourceProvider, cancellationToken);
        var reportingCalculations = ReportingCalculations(calculations, resourceProvider, cancellationToken);

        // The chain fixes the display order: resource properties, settings table, data sources,
        // pipelines, process configurations, database scripts, parameters, roles, common pipeline
        // definitions, reporting calculations. Concat is lazy, so the synchronous sections are
        // only evaluated when the returned sequence is enumerated.
        return propertiesBuilder.Build(modelResource.Properties)
                                .Concat(ModelProperties(modelResource.Data, collationFormatter))
                                .Concat(await dataSourcesSummary.ConfigureAwait(false))
                                .Concat(await pipelinesSummary.ConfigureAwait(false))
                                .Concat(ProcessConfigurations(modelResource, resourceProvider))
                                .Concat(await databaseScriptsSummary.ConfigureAwait(false))
                                .Concat(parameterProviderBuilder.Build(new ModelStateParameterProviderAdapter(modelResource.Data)))
                                .Concat(await modelRoles.ConfigureAwait(false))
                                .Concat(await commonPipelineDefinitions.ConfigureAwait(false))
                                .Concat(await reportingCalculations.ConfigureAwait(false));

    }
        
    /// <summary>
    /// As an iterator this yields exactly one table, and its body runs only when the caller
    /// enumerates the summary, so the model state is read at that time.
    /// </summary>
    private static IEnumerable<ISummaryNode> ModelProperties(
        IModelState model,
        ICollationFormatter? collationFormatter)
    {
        // Both parallelism limits are formatted with the current formatting culture. The collation
        // cell falls back to an empty string when no formatter was injected or it returns null.
        yield return new TableNode(
            new PropertyRowNode(ModelText.DeploymentType, new ValueNode(GetDeploymentType(model).GetLocalized())),
            new PropertyRowNode(ModellerText.Database_DatabaseName, new StringNode(model.DatabaseName)),
            new PropertyRowNode(ModelText.ODataEnabled_Summary, new BooleanNode(model.EnableOData)),
            new PropertyRowNode(ModelCollationText.Collation, new StringNode(collationFormatter?.FormatCollation(model.LastKnownCollation) ?? string.Empty)),
            new PropertyRowNode(
                caption: ModelText.MaxParallelMaterializeSource,
                new StringNode(model.ProcessOptions.MaxParallelMaterializeSource.ToString(CurrentCultures.Formatting))),
            new PropertyRowNode(
                caption: ModelText.MaxParallelMaterializeResult,
                new StringNode(model.ProcessOptions.MaxParallelMaterializeResult.ToString(CurrentCultures.Formatting))));
    }

    /// <summary>
    /// Returns Enum because the result comes from two different enum types. With the switch off,
    /// the legacy path is used and StorageEngine is ignored. Example: StorageEngine.Tabular with
    /// ForceWarehouseOnly true gives TabularModelDeploymentType.Database, while any other engine
    /// with ForceWarehouseOnly false gives DimensionalModelDeploymentType.DatabaseAndDimensional.
    /// </summary>
    private static Enum GetDeploymentType(IModelState state)
    {
        if (!ModellerSwitch.ShowTabularUISettings.Enabled)
            return GetDeploymentTypeLegacy(state);
            
        return state.StorageEngine switch
               {
                   StorageEngine.Tabular => (bool)state.ForceWarehouseOnly
                                                ? TabularModelDeploymentType.Database
                                                : TabularModelDeploymentType.DatabaseAndTabular,
                   _ => (bool)state.ForceWarehouseOnly
                            ? DimensionalModelDeploymentType.Database
                            : DimensionalModelDeploymentType.DatabaseAndDimensional
               };
    }

    /// <summary>
    /// Chooses between the two dimensional values on ForceWarehouseOnly alone, whatever the storage
    /// engine.
    /// </summary>
    private static DimensionalModelDeploymentType GetDeploymentTypeLegacy(IModelState state)
    {
        return (bool)state.ForceWarehouseOnly
                 ? DimensionalModelDeploymentType.Database
                 : DimensionalModelDeploymentType.DatabaseAndDimensional;
    }

    /// <summary>
    /// This and the other category methods below only fix the caption; sorting, concurrency and the
    /// empty case are all handled in the generic CreateCategoryNode.
    /// </summary>
    private async Task<ISummaryNode> DataSources(
        IEnumerable<JsonResource<IDataSourceState>> dataSources, 
        ISummaryResourceProvider resourceProvider,
        CancellationToken cancellationToken)
    {
        return await CreateCategoryNode(ModelText.DataSources, dataSources, resourceProvider, cancellationToken)
            .ConfigureAwait(false); 
    }

    private async Task<ISummaryNode> Pipelines(
        IEnumerable<JsonResource<IPipelineState>> pipelines, 
        ISummaryResourceProvider resourceProvider,
        CancellationToken cancellationToken)
    {
        return await CreateCategoryNode(ModelText.Pipelines, pipelines, resourceProvider, cancellationToken)
            .ConfigureAwait(false);               
    }

    /// <summary>
    /// Configurations come from the model data itself, not from a resource collection, and are
    /// ordered by Name. Select is lazy, so processConfigurationBuilder runs only when the
    /// category's children are enumerated.
    /// </summary>
    private ISummaryNode ProcessConfigurations(IModelResourceBase model, ISummaryResourceProvider resourceProvider)
    {
        IEnumerable<ISummaryNode> processConfigurations = model.Data
                                                               .ProcessConfigurations
                                                               .OrderBy(c => c.Name)
                                                               .Select(c => processConfigurationBuilder.Build(c, model, resourceProvider));
            
        // Unlike CreateCategoryNode, this always passes a child sequence, even when the model has
        // no configurations.
        return new CategoryNode(ModelText.ProcessConfigurations, processConfigurations);

    }
        
    private async Task<ISummaryNode> DatabaseScripts(
        IEnumerable<JsonResource<IMutableProcessScriptState>> processScripts, 
        ISummaryResourceProvider resourceProvider,
        CancellationToken cancellationToken)
    {
        return await CreateCategoryNode(ModelText.DatabaseScripts, processScripts, resourceProvider, cancellationToken)
            .ConfigureAwait(false);
    }

    private async Task<ISummaryNode> ModelRoles(
        IEnumerable<JsonResource<IModelRoleState>> modelRoles, 
        ISummaryResourceProvider resourceProvider,
        CancellationToken cancellationToken)
    {
        return await CreateCategoryNode(ModelText.Roles, modelRoles, resourceProvider, cancellationToken)
            .ConfigureAwait(false);
    }
        
    private async Task<ISummaryNode> CommonPipelineDefinitions(
        IEnumerable<JsonResource<ICommonPipelineDefinitionState>> commonPipelineDefinitions, 
        ISummaryResourceProvider resourceProvider,
        CancellationToken cancellationToken)
    {
        return await CreateCategoryNode(ModelText.CommonPipelineDefinitions, commonPipelineDefinitions, resourceProvider, cancellationToken)
                .ConfigureAwait(false);
    }

    private async Task<ISummaryNode> ReportingCalculations(
        IEnumerable<Resource> calculations,
        ISummaryResourceProvider resourceProvider,
        CancellationToken cancellationToken)
    {
        return await CreateCategoryNode(ModelText.ReportingCalculations, calculations, resourceProvider, cancellationToken)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// An empty list gives a caption-only category with no ListNode, so an empty category has no
    /// list in the tree. The IResourceNode[] from the generic overload is accepted here through
    /// array covariance.
    /// </summary>
    private static CategoryNode CreateCategoryNode(string category, IReadOnlyList<ISummaryNode> summaryNodes)
    {
        return summaryNodes.Any() ?
                   new CategoryNode(category, new ListNode(summaryNodes)) :
                   new CategoryNode(category);
    }

    private async Task<ISummaryNode> CreateCategoryNode<TSubResource>(
        string category, 
        IEnumerable<TSubResource> resources, 
        ISummaryResourceProvider resourceProvider,
        CancellationToken cancellationToken)
        where TSubResource : Resource
    {
        // Task.WhenAll returns results in the order the tasks were given, so the name ordering
        // survives concurrent building. One failed build faults the whole category. An empty input
        // gives an empty array and therefore a caption-only category.
        IResourceNode[] resourceNodes = await Task.WhenAll(
            resources
                .OrderBy(p => p.Name.DefaultCultureValue)
                .Select(resource => resourceBuilder.Build(resource, resourceProvider, cancellationToken)))
            .ConfigureAwait(false);

        return CreateCategoryNode(category, resourceNodes);
    }
        
    /// <summary>
    /// Presents the model state as an IParameterProvider so the shared parameter summary builder
    /// can be reused; it reads through to the state and copies nothing up front.
    /// </summary>
    private class ModelStateParameterProviderAdapter : IParameterProvider
    {
        private readonly IModelState state;

        public ModelStateParameterProviderAdapter(IModelState state) => this.state = state;

        /// <summary>
        /// Builds a new list on every access, system parameters first and then user parameters.
        /// Because SystemParameters is always empty, the result matches UserParameters in content
        /// and order.
        /// </summary>
        public IReadOnlyList<IParameter> Parameters => SystemParameters.Cast<IParameter>()
                                                                       .Concat(UserParameters)
                                                                       .ToList();

        public IReadOnlyList<UserParameter> UserParameters => state.UserParameters;

        public IEnumerable<SystemParameter> SystemParameters => Enumerable.Empty<SystemParameter>();
    }
}
