/*
 * Chooses the source-validation rules for a pipeline by the kind of its loader. Table, query and
 * pipeline loaders go to their own rule sets, while the date-settings, data-entry and
 * warehouse-query loader kinds get no rules.
 */
using System.Collections.Generic;
using System.Threading;

using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

public class LoaderSourceRuleSet : IRuleSet
{
    private IReadOnlyModel _model;
    private IPipeline _pipeline;
    private IFromDataSourceTableLoaderSourceRuleSet _dataSourceTableLoaderRuleSet;
    private IFromDataSourceQueryLoaderSourceRuleSet _dataSourceQueryLoaderRuleSet;
    private IFromPipelineLoaderSourceRuleSet _fromPipelineLoaderRuleSet;
    private IPipelineParametersProvider _pipelineParametersProvider;

    public LoaderSourceRuleSet(IReadOnlyModel model, IPipeline pipeline,
        IFromDataSourceTableLoaderSourceRuleSet dataSourceTableLoaderRuleSet,
        IFromDataSourceQueryLoaderSourceRuleSet dataSourceQueryLoaderRuleSet,
        IFromPipelineLoaderSourceRuleSet fromPipelineLoaderRuleSet, IPipelineParametersProvider pipelineParametersProvider)
    {
        _model = model;
        _pipeline = pipeline;
        _dataSourceTableLoaderRuleSet = dataSourceTableLoaderRuleSet;
        _dataSourceQueryLoaderRuleSet = dataSourceQueryLoaderRuleSet;
        _fromPipelineLoaderRuleSet = fromPipelineLoaderRuleSet;
        _pipelineParametersProvider = pipelineParametersProvider;
    }

    /// <summary>
    /// Re-evaluated on every access, so each read matches the loader again and builds a new
    /// validation context and parameter resolver. The data-source rule sets receive
    /// CancellationToken.None, so this enumeration cannot be cancelled.
    /// </summary>
    public IEnumerable<IValidationRule> Rules => _pipeline.Loader.Match(
        dataSourceTableLoader => _dataSourceTableLoaderRuleSet.GetRules(ValidationContext, dataSourceTableLoader, ParameterResolver,
            CancellationToken.None),
        dataSourceQueryLoader => _dataSourceQueryLoaderRuleSet.GetRules(ValidationContext, dataSourceQueryLoader, ParameterResolver,
            CancellationToken.None),
        dateSettingsLoader => [],
        dataEntryLoader => [],
        pipelineLoader => _fromPipelineLoaderRuleSet.GetRules(ValidationContext, pipelineLoader),
        warehouseQueryLoader => []
    );

    /// <summary>
    /// Reads the loader from the pipeline on each access, so the context reflects the pipeline's
    /// current loader.
    /// </summary>
    private ValidationContext ValidationContext => new() { Model = _model, Pipeline = _pipeline, Loader = _pipeline.Loader };

    /// <summary>
    /// Resolves against the parameters the provider returns for this pipeline; a new resolver is
    /// created on every access.
    /// </summary>
    private IParameterResolver ParameterResolver => new ParameterResolver(_pipelineParametersProvider.ParametersFor(_pipeline));
}
