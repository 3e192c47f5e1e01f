/*
 * Supplies the preview rules used when refreshing the schema of a pipeline whose loader is a
 * from-warehouse query. Most constructor arguments go to PipelineLoaderPreviewRuleSetBase, which
 * owns the shared preview, warehouse usage, data source and process script rules. This class only
 * fills in LoaderRules. It hands the loader rule set the pipeline's loader, a parameter resolver
 * built from that pipeline's parameters, and the model connection provider.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Validation.ProcessScript;
using ObmeDor.Core.DomainModel.Validation.Loader;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

internal class FromWarehouseQueryLoaderSchemaRefreshPreviewRuleSet : PipelineLoaderPreviewRuleSetBase,
    IFromWarehouseQueryLoaderSchemaRefreshPreviewRuleSet
{
    private readonly IPipeline<IFromWarehouseQueryLoader> _pipeline;
    private readonly FromWarehouseQueryLoaderSchemaRefreshLoaderRuleSet _loaderRuleSet;
    private readonly IPipelineParametersProvider _pipelineParametersProvider;
    private readonly IModelConnectionProvider _modelConnectionProvider;

    // Lost constructor (written from FromWarehouseQueryPreviewForSchemaRefreshValidationFactory's call and the sibling
    // PipelineLoaderPreviewRuleSet): the shared preview rules go to the base, the loader rules' dependencies stay here.
    public FromWarehouseQueryLoaderSchemaRefreshPreviewRuleSet(IReadOnlyModel model, IPipeline<IFromWarehouseQueryLoader> pipeline,
        IModelConnectionProvider modelConnectionProvider,
        IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider warehouseDataOperationsDependenciesProvider,
        IValidDataSourceDependenciesRetriever validDataSourceDependenciesRetriever, IPipelinePreviewRuleSet pipelinePreviewRuleSet,
        IWarehouseUsageRuleSet warehouseUsageRuleSet, IDataSourceRuleSet dataSourceRuleSet, ProcessScriptRuleSet processScriptRuleSet,
        FromWarehouseQueryLoaderSchemaRefreshLoaderRuleSet fromWarehouseQueryLoaderSchemaRefreshLoaderRuleSet,
        IPipelineParametersProvider pipelineParametersProvider)
        : base(model, pipeline, modelConnectionProvider, warehouseDataOperationsDependenciesProvider, validDataSourceDependenciesRetriever,
            pipelinePreviewRuleSet, warehouseUsageRuleSet, dataSourceRuleSet, processScriptRuleSet)
    {
        // The pipeline and the connection provider also go to the base, but they are kept in this
        // class's own fields because LoaderRules needs them.
        _pipeline = pipeline;
        _loaderRuleSet = fromWarehouseQueryLoaderSchemaRefreshLoaderRuleSet;
        _pipelineParametersProvider = pipelineParametersProvider;
        _modelConnectionProvider = modelConnectionProvider;
    }

    /// <summary>
    /// Because this is an expression-bodied property, each read builds a new ParameterResolver and
    /// requests a new sequence from the loader rule set. ValidationContext is inherited from the
    /// base.
    /// </summary>
    protected override IEnumerable<IValidationRule> LoaderRules =>
        _loaderRuleSet.GetRules(ValidationContext,
            _pipeline.Loader,
            new ParameterResolver(_pipelineParametersProvider.ParametersFor(_pipeline)),
            _modelConnectionProvider);
}
