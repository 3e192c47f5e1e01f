/*
 * Base for rule sets that validate a pipeline's loader for preview. Rules yields lazily and in a
 * fixed order: warehouse usage rules, a database name rule, the subclass's LoaderRules, rules for
 * each dependent data script and each other dependent pipeline, and then data source rules for the
 * loader's valid data sources. The dependencies come from the warehouse provider, seeded with the
 * pipeline's data script dependencies and its loader dependencies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Validation.ProcessScript;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

internal abstract class PipelineLoaderPreviewRuleSetBase : IRuleSet
{
    readonly IReadOnlyModel _model;
    readonly IPipeline _pipeline;
    readonly IModelConnectionProvider _modelConnectionProvider;
    readonly IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider _warehouseDataOperationsDependenciesProvider;
    readonly IValidDataSourceDependenciesRetriever _validDataSourceDependenciesRetriever;
    readonly IPipelinePreviewRuleSet _pipelinePreviewRuleSet;
    readonly IWarehouseUsageRuleSet _warehouseUsageRuleSet;
    readonly IDataSourceRuleSet _dataSourceRuleSet;
    readonly ProcessScriptRuleSet _processScriptRuleSet;

    /// <summary>
    /// Subclasses supply these, and they are yielded between the database name rule and the
    /// dependency rules.
    /// </summary>
    protected abstract IEnumerable<IValidationRule> LoaderRules { get; }

    protected PipelineLoaderPreviewRuleSetBase(
        IReadOnlyModel model,
        IPipeline pipeline,
        IModelConnectionProvider modelConnectionProvider,
        IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider warehouseDataOperationsDependenciesProvider,
        IValidDataSourceDependenciesRetriever validDataSourceDependenciesRetriever,
        IPipelinePreviewRuleSet pipelinePreviewRuleSet,
        IWarehouseUsageRuleSet warehouseUsageRuleSet,
        IDataSourceRuleSet dataSourceRuleSet,
        ProcessScriptRuleSet processScriptRuleSet
    )
    {
        _model = model;
        _pipeline = pipeline;
        _modelConnectionProvider = modelConnectionProvider;
        _warehouseDataOperationsDependenciesProvider = warehouseDataOperationsDependenciesProvider;
        _validDataSourceDependenciesRetriever = validDataSourceDependenciesRetriever;
        _pipelinePreviewRuleSet = pipelinePreviewRuleSet;
        _warehouseUsageRuleSet = warehouseUsageRuleSet;
        _dataSourceRuleSet = dataSourceRuleSet;
        _processScriptRuleSet = processScriptRuleSet;
    }

    /// <summary>
    /// A new context is built on each read, so each rule receives its own ValidationContext for the
    /// same model and pipeline.
    /// </summary>
    protected ValidationContext ValidationContext => new() { Model = _model, Pipeline = _pipeline };

    /// <summary>
    /// This is an iterator, so nothing runs until it is enumerated, and the dependency lookup and
    /// data source retrieval repeat on each enumeration.
    /// </summary>
    public IEnumerable<IValidationRule> Rules
    {
        get
        {
            foreach (var rule in WarehouseRules)
                yield return rule;

            yield return new PipelineDatabaseNameValidationRule(
                ValidationContext,
                _modelConnectionProvider
            );

            foreach (var rule in LoaderRules)
                yield return rule;

            foreach (var rule in DependencyRules())
                yield return rule;

            foreach (
                var rule in _validDataSourceDependenciesRetriever
                    .GetDataSources(_pipeline.Loader)
                    .SelectMany(
                        ds => _dataSourceRuleSet.GetRules(ValidationContext, ds, CancellationToken.None)
                    )
            )
                yield return rule;
        }
    }

    IEnumerable<IValidationRule> WarehouseRules => _warehouseUsageRuleSet.Rules;

    IEnumerable<IValidationRule> DependencyRules()
    {
        var dataOperationDependencies = DataOperationDependencies();

        // Each dependent data script is matched to the model's mutable script by ProcessScriptId.
        // Scripts missing from the model are dropped by NotNull before any of their rules are
        // built.
        var dataScripts = dataOperationDependencies.DataScripts;
        foreach (
            var rule in dataScripts
                .Select(GetMutableProcessScript)
                .NotNull()
                .SelectMany(ProcessScriptRules)
        )
            yield return rule;

        // The pipeline under validation is removed so that its own rules are not produced again
        // through the dependency result. Every other pipeline gets the preview rule set for all of
        // its steps.
        var pipelines = dataOperationDependencies.Pipelines.Except(_pipeline.ToEnumerable());
        foreach (var rule in pipelines.SelectMany(CreatePipelineRuleSet))
            yield return rule;
    }

    IWarehouseOperationNodes DataOperationDependencies()
    {
        // The seed is the pipeline's own data script dependencies plus its loader's pipeline
        // dependencies. The provider expands these into the nodes that DependencyRules walks.
        var input = new WarehouseOperationNodes(
            _pipeline.DataScriptDependencies,
            _pipeline.Loader.Dependencies.ToList()
        );

        return _warehouseDataOperationsDependenciesProvider.GetAllDependencyNodes(input);
    }

    IEnumerable<IValidationRule> ProcessScriptRules(IMutableProcessScript processScript)
    {
        return _processScriptRuleSet.GetRules(ValidationContext, processScript);
    }

    IMutableProcessScript GetMutableProcessScript(IProcessScript processScript)
    {
        // SingleOrDefault returns null when no script matches and throws when two model scripts
        // share the id.
        return ValidationContext.Model.ProcessScripts.SingleOrDefault(s =>
            s.ProcessScriptId == processScript.ProcessScriptId
        );
    }

    IEnumerable<IValidationRule> CreatePipelineRuleSet(IPipeline p)
    {
        return _pipelinePreviewRuleSet.GetRules(ValidationContext, p, p.Steps);
    }
}
