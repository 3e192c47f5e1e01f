/*
 * Builds validation jobs that check a from-warehouse-query loader pipeline before a schema-refresh
 * preview. The factory gets every collaborator once through its constructor and keeps them. Each
 * call wraps the given pipeline and those collaborators in a new
 * FromWarehouseQueryLoaderSchemaRefreshPreviewRuleSet, then hands that rule set to the
 * ValidationJobFactory, which returns the job.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.DomainModel.Validation.Loader;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider = ObmeDor.Core.DomainModel.Processing.IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.ProcessScript;

namespace ObmeDor.Core.DomainModel.Validation
{
    public class FromWarehouseQueryPreviewForSchemaRefreshValidationFactory : IFromWarehouseQueryPreviewForSchemaRefreshValidationFactory
    {
        /// <summary>
        /// These fields are set once in the constructor and are passed unchanged into every rule
        /// set this factory builds, so all jobs from one factory share the same model, providers
        /// and sub-rule sets.
        /// </summary>
        private readonly IReadOnlyModel model;
        private readonly IModelConnectionProvider modelConnectionProvider;
        private readonly IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider warehouseDataOperationsDependenciesProvider;
        private readonly IValidDataSourceDependenciesRetriever validDataSourceDependenciesRetriever;
        private readonly IPipelinePreviewRuleSet pipelinePreviewRuleSet;
        private readonly IWarehouseUsageRuleSet warehouseUsageRuleSet;
        private readonly IDataSourceRuleSet dataSourceRuleSet;
        /// <summary>
        /// Unlike most of the fields, these two are concrete rule-set classes rather than
        /// interfaces, so a different implementation cannot be put in their place through this
        /// constructor.
        /// </summary>
        private readonly ProcessScriptRuleSet processScriptRuleSet;
        private readonly FromWarehouseQueryLoaderSchemaRefreshLoaderRuleSet fromWarehouseQueryLoaderSchemaRefreshLoaderRuleSet;
        private readonly IPipelineParametersProvider pipelineParametersProvider;
        /// <summary>
        /// Turns the finished rule set into the job that is returned to the caller.
        /// </summary>
        private readonly ValidationJobFactory validationJobFactory;

        /// <summary>
        /// Only stores its arguments; no null checks are made here.
        /// </summary>
        public FromWarehouseQueryPreviewForSchemaRefreshValidationFactory(IReadOnlyModel model, IModelConnectionProvider modelConnectionProvider, IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider warehouseDataOperationsDependenciesProvider, IValidDataSourceDependenciesRetriever validDataSourceDependenciesRetriever, IPipelinePreviewRuleSet pipelinePreviewRuleSet, IWarehouseUsageRuleSet warehouseUsageRuleSet, IDataSourceRuleSet dataSourceRuleSet, ProcessScriptRuleSet processScriptRuleSet, FromWarehouseQueryLoaderSchemaRefreshLoaderRuleSet fromWarehouseQueryLoaderSchemaRefreshLoaderRuleSet, IPipelineParametersProvider pipelineParametersProvider, ValidationJobFactory validationJobFactory)
        {
            this.model = model;
            this.modelConnectionProvider = modelConnectionProvider;
            this.warehouseDataOperationsDependenciesProvider = warehouseDataOperationsDependenciesProvider;
            this.validDataSourceDependenciesRetriever = validDataSourceDependenciesRetriever;
            this.pipelinePreviewRuleSet = pipelinePreviewRuleSet;
            this.warehouseUsageRuleSet = warehouseUsageRuleSet;
            this.dataSourceRuleSet = dataSourceRuleSet;
            this.processScriptRuleSet = processScriptRuleSet;
            this.fromWarehouseQueryLoaderSchemaRefreshLoaderRuleSet = fromWarehouseQueryLoaderSchemaRefreshLoaderRuleSet;
            this.pipelineParametersProvider = pipelineParametersProvider;
            this.validationJobFactory = validationJobFactory;
        }
        
        /// <summary>
        /// The pipeline is the only value bound per call, so each job validates one pipeline while
        /// sharing all other collaborators with the other jobs.
        /// </summary>
        public IValidationJob<IFromWarehouseQueryLoaderSchemaRefreshPreviewRuleSet> CreateValidationJob(IPipeline<IFromWarehouseQueryLoader> pipeline)
        {
            // Named arguments pass each stored field to the rule-set parameter of the same name,
            // so reordering that constructor's parameters does not silently swap two dependencies
            // of the same type.
            var ruleset = new FromWarehouseQueryLoaderSchemaRefreshPreviewRuleSet(
                     model: model,
                     pipeline: pipeline,
                     modelConnectionProvider: modelConnectionProvider,
                     warehouseDataOperationsDependenciesProvider: warehouseDataOperationsDependenciesProvider,
                     validDataSourceDependenciesRetriever: validDataSourceDependenciesRetriever,
                     pipelinePreviewRuleSet: pipelinePreviewRuleSet,
                     warehouseUsageRuleSet: warehouseUsageRuleSet,
                     dataSourceRuleSet: dataSourceRuleSet,
                     processScriptRuleSet: processScriptRuleSet,
                     fromWarehouseQueryLoaderSchemaRefreshLoaderRuleSet: fromWarehouseQueryLoaderSchemaRefreshLoaderRuleSet,
                     pipelineParametersProvider: pipelineParametersProvider);

            // No rules are evaluated here; the job is typed by the rule-set interface and running
            // it is left to whoever receives it.
            return validationJobFactory.CreateValidationJob(ruleset);
        }
    }
}
