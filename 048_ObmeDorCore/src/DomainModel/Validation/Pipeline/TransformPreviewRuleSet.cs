/*
 * Abstract base for transform preview validation. The Rules iterator concatenates warehouse-usage
 * rules, rules for the pipeline's earlier steps, subclass-supplied dependency rules, per-transform
 * rules for the subclass's preceding transform settings, and two step cycle rules. Subclasses
 * decide which transforms and dependencies count as preceding by overriding the two abstract
 * properties. Because Rules is an iterator, nothing is built until a caller enumerates it, and
 * each enumeration rebuilds the contexts and the parameter resolver.
 */
using ObmeDor.Core.DomainModel.Parameters;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Validation.Step;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Validation.Transform;
namespace ObmeDor.Core.DomainModel.Validation.Pipeline;
#nullable enable

using System.Linq;

internal abstract class TransformPreviewRuleSet : ITransformPreviewRuleSet
{
    private readonly IReadOnlyModel _model;
    private readonly IPipeline _pipeline;
    private readonly IStep _step;
    private readonly IWarehouseUsageRuleSet _warehouseUsageRuleSet;
    private readonly IPipelinePreviewRuleSet _pipelinePreviewRuleSet;
    private readonly TransformRulesProvider _transformRulesProvider;
    private readonly IWarehouseOperationNodeFactory _warehouseOperationNodeFactory;
    private readonly IWarehouseOperationWithDependenciesFactory _warehouseOperationWithDependenciesFactory;
    private readonly IPipelineReferenceFactory _pipelineReferenceFactory;
    private readonly IPipelineParametersProvider _pipelineParametersProvider;

    protected TransformPreviewRuleSet
    (
        IReadOnlyModel model
      , IPipeline pipeline
      , IStep step
      , IWarehouseUsageRuleSet warehouseUsageRuleSet
      , IPipelinePreviewRuleSet pipelinePreviewRuleSet
      , TransformRulesProvider transformRulesProvider
      , IWarehouseOperationNodeFactory warehouseOperationNodeFactory
      , IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory
      , IPipelineReferenceFactory pipelineReferenceFactory
      , IPipelineParametersProvider pipelineParametersProvider
    )
    {
        _model = model;
        _pipeline = pipeline;
        _step = step;
        _warehouseUsageRuleSet = warehouseUsageRuleSet;
        _pipelinePreviewRuleSet = pipelinePreviewRuleSet;
        _transformRulesProvider = transformRulesProvider;
        _warehouseOperationNodeFactory = warehouseOperationNodeFactory;
        _warehouseOperationWithDependenciesFactory = warehouseOperationWithDependenciesFactory;
        _pipelineReferenceFactory = pipelineReferenceFactory;
        _pipelineParametersProvider = pipelineParametersProvider;
    }

    /// <summary>
    /// Rules come out in the order of the yields; a consumer that stops early never triggers the
    /// later providers.
    /// </summary>
    public IEnumerable<IValidationRule> Rules
    {
        get
        {
            foreach (var rule in WarehouseRules)
                yield return rule;

            foreach (var rule in PreviousStepRules)
                yield return rule;

            foreach (var rule in PreviewDependencyRules)
                yield return rule;

            foreach (var rule in PreviousTransformRules)
                yield return rule;

            // Both cycle rules are created anew on every enumeration and always come last.
            yield return new StepHasNoCyclicDependenciesFromPipelinesValidationRule(StepContext, _warehouseOperationNodeFactory);
            yield return new StepHasNoCyclicDependenciesFromInheritedScriptsValidationRule
            (
                StepContext,
                _warehouseOperationNodeFactory,
                _warehouseOperationWithDependenciesFactory
            );
        }
    }

    protected abstract IEnumerable<(IWarehouseTransformSettings, IPipelineTableSchema)> PreviousTransformSettings { get; }
    private IEnumerable<IValidationRule> WarehouseRules => _warehouseUsageRuleSet.Rules;

    private IEnumerable<IValidationRule> PreviousStepRules
    {
        get
        {
            // This context carries only the model, unlike StepContext; the pipeline is passed
            // separately and the steps come from Steps.Before(_step).
            var validationContext = new ValidationContext { Model = _model };
            var pipelineRules = _pipelinePreviewRuleSet.GetRules(validationContext, _pipeline, _pipeline.Steps.Before(_step));

            return pipelineRules;
        }
    }

    protected abstract IEnumerable<IValidationRule> PreviewDependencyRules { get; }

    private IEnumerable<IValidationRule> PreviousTransformRules
    {
        get
        {
            // A single resolver is built per enumeration and shared by the rules of every
            // preceding transform.
            IParameterResolver parameterResolver = new ParameterResolver(_pipelineParametersProvider.ParametersFor(_pipeline));

            // Each tuple pairs a transform's settings (Item1) with its table schema (Item2);
            // SelectMany flattens their rules into one sequence, which is empty when no transform
            // precedes.
            return PreviousTransformSettings.SelectMany
            (
                s => _transformRulesProvider.GetRules(StepContext, _pipeline, s.Item1, parameterResolver, _pipelineReferenceFactory, s.Item2)
            );
        }
    }

    /// <summary>
    /// A new context on each access, carrying model, pipeline and step; transform rules and both
    /// cycle rules use it.
    /// </summary>
    private ValidationContext StepContext => new ValidationContext { Model = _model, Pipeline = _pipeline, Step = _step };
}
