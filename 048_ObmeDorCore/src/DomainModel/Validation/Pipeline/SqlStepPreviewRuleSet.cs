/*
 * Preview rule set for a SQL statement step that narrows the base class's checks to what precedes
 * that step. PreviousTransformSettings yields the step's pre-transform schemas up to, but not
 * including, the first hydrated SQL statement. PreviewDependencyRules asks the dependencies
 * provider for the pipeline's dependencies keyed by the step's id and turns them into rules. The
 * base class combines both with warehouse-usage rules, earlier-step rules and the two step cycle
 * rules.
 */
using ObmeDor.Core.DomainModel.Parameters;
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

/// <summary>
/// Keeps its own references to the pipeline and step because the base class holds them in private
/// fields that subclasses cannot read.
/// </summary>
internal class SqlStepPreviewRuleSet : TransformPreviewRuleSet
{
    private readonly PreviewDependenciesRuleSet _previewDependenciesRuleSet;
    private readonly IPipelinePreviewDependenciesProvider _dependenciesProvider;
    private readonly IStepTransforms _stepTransforms;
    private readonly ICommonOutputStepTemplateReferenceHydrater _commonOutputStepTemplateReferenceHydrater;
    private readonly IPipeline _pipeline;
    private readonly IStep _step;

    public SqlStepPreviewRuleSet
    (
        IReadOnlyModel model
      , IPipeline pipeline
      , IStep step
      , IWarehouseUsageRuleSet warehouseUsageRuleSet
      , IPipelinePreviewRuleSet pipelinePreviewRuleSet
      , PreviewDependenciesRuleSet previewDependenciesRuleSet
      , TransformRulesProvider transformRulesProvider
      , IWarehouseOperationNodeFactory warehouseOperationNodeFactory
      , IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory
      , IPipelinePreviewDependenciesProvider dependenciesProvider
      , IStepTransforms stepTransforms
      , ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater
      , IPipelineReferenceFactory pipelineReferenceFactory
      , IPipelineParametersProvider pipelineParametersProvider
    ) : base
     (
         model
       , pipeline
       , step
       , warehouseUsageRuleSet
       , pipelinePreviewRuleSet
       , transformRulesProvider
       , warehouseOperationNodeFactory
       , warehouseOperationWithDependenciesFactory
       , pipelineReferenceFactory
       , pipelineParametersProvider
     )
    {
        _previewDependenciesRuleSet = previewDependenciesRuleSet;
        _dependenciesProvider = dependenciesProvider;
        _stepTransforms = stepTransforms;
        _commonOutputStepTemplateReferenceHydrater = commonOutputStepTemplateReferenceHydrater;
        _pipeline = pipeline;
        _step = step;
    }

    /// <summary>
    /// TakeWhile is deferred, so the transform list is produced again each time the base class
    /// enumerates it.
    /// </summary>
    protected override IEnumerable<(IWarehouseTransformSettings, IPipelineTableSchema)> PreviousTransformSettings
    {
        get
        {
            // Stops at the first SQL statement: for transforms filter, aggregate, SQL, union only
            // filter and aggregate are returned, and the later union is skipped even though it is
            // not SQL.
            var previousTransforms = _stepTransforms.PreTransformSchemas
            (
                _step,
                _commonOutputStepTemplateReferenceHydrater
            ).TakeWhile(settings => !IsSqlStatementSettings(settings.Settings));
            return previousTransforms;
        }
    }

    /// <summary>
    /// Match takes one function per settings kind; only the hydrated SQL statement case returns
    /// true, so every other kind counts as a preceding transform.
    /// </summary>
    private static bool IsSqlStatementSettings(IWarehouseTransformSettings settings) =>
        settings.Match
        (
            aggregate => false,
            columnMappingTransform => false,
            filter => false,
            history => false,
            calculationTransform => false,
            historyCompensating => false,
            historyScd => false,
            historySnapshotting => false,
            hydratedLookupTransform => false,
            hydratedSqlStatement => true,
            union => false,
            unmapTransform => false,
            unpivot => false,
            commonOutputTransform => false,
            classification => false,
            rest => false,
            forecasting => false
        );

    protected override IEnumerable<IValidationRule> PreviewDependencyRules
    {
        get
        {
            // The provider is queried with the step's id, and its result goes straight into the
            // dependency rule set.
            var dependenciesBeforeStep = _dependenciesProvider.GetDependenciesBeforeStep(_pipeline, _step.Id);
            var rules = _previewDependenciesRuleSet.DependencyRules(dependenciesBeforeStep);
            return rules;
        }
    }
}
