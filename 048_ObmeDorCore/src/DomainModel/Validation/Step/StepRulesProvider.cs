/*
 * Gathers every validation rule for one pipeline step into a single lazily built sequence. It
 * first works out the step's own schema and its actual input schema: the loader's staging schema
 * for the first step, otherwise the preceding step's schema. It then yields step-level rules, the
 * history rules, rules for the output and input columns, per-transform rules, and rules for the
 * columns of the post-transform schemas, in that order. All collaborators are injected, and
 * nothing is stored between calls.
 */
#nullable enable

using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Validation.StepColumn;
using ObmeDor.Core.DomainModel.Validation.Transform;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Step;

/// <summary>
/// Calculates all the Rules for a potentially validatable step.
/// </summary>
/// <remarks>
/// This call is responsible for combining/aggregating all the rules for a Step
/// in one place, since the Step is a fairly complex entity that can have simpler
/// validators from other providers compounded (e.g. the columns, transforms,
/// history, etc.)
/// </remarks>
internal class StepRulesProvider : IStepRulesProvider
{
    private readonly IWarehouseOperationNodeFactory
        WarehouseOperationNodeFactory;

    private readonly IWarehouseOperationWithDependenciesFactory WarehouseOperationWithDependenciesFactory;
    private readonly TransformRulesProvider TransformRulesProvider;
    private readonly IModelNameCheckerFactory NameCheckerFactory;
    private readonly TransformOutColumnRuleSet TransformOutColumnRuleSet;
    private readonly StepOutColumnRuleSet StepOutColumnRuleSet;
    private readonly StepInColumnRuleSet StepInColumnRuleSet;
    private readonly HistoryRuleSet HistoryRuleSet;
    private readonly IStepTransforms StepTransforms;
    private readonly ICommonOutputStepTemplateReferenceHydrater CommonOutputStepTemplateReferenceHydrater;
    private readonly IPipelineParametersProvider PipelineParametersProvider;
    private readonly IPipelineReferenceFactory PipelineReferenceFactory;

    public StepRulesProvider(IWarehouseOperationNodeFactory warehouseOperationNodeFactory,
        IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory,
        TransformRulesProvider transformRulesProvider,
        IModelNameCheckerFactory nameCheckerFactory,
        TransformOutColumnRuleSet transformOutColumnRuleSet,
        StepOutColumnRuleSet stepOutColumnRuleSet,
        StepInColumnRuleSet stepInColumnRuleSet,
        HistoryRuleSet historyRuleSet,
        IStepTransforms stepTransforms,
        ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater,
        IPipelineParametersProvider pipelineParametersProvider,
        IPipelineReferenceFactory pipelineReferenceFactory)
    {
        WarehouseOperationNodeFactory = warehouseOperationNodeFactory;
        WarehouseOperationWithDependenciesFactory = warehouseOperationWithDependenciesFactory;
        TransformRulesProvider = transformRulesProvider;
        NameCheckerFactory = nameCheckerFactory;
        TransformOutColumnRuleSet = transformOutColumnRuleSet;
        StepOutColumnRuleSet = stepOutColumnRuleSet;
        StepInColumnRuleSet = stepInColumnRuleSet;
        HistoryRuleSet = historyRuleSet;
        StepTransforms = stepTransforms;
        CommonOutputStepTemplateReferenceHydrater = commonOutputStepTemplateReferenceHydrater;
        PipelineParametersProvider = pipelineParametersProvider;
        PipelineReferenceFactory = pipelineReferenceFactory;
    }

    public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IPipeline pipeline,
        IStep step)
    {
        // The with expression copies the context with Step set, so every rule below sees this step
        // while the caller's context object is left unchanged.
        validationContext = validationContext with { Step = step };
        // Both schemas are computed once, when enumeration starts, and shared by the column rules
        // below.
        IPipelineTableSchema stepSchema = step.GetSchema();
        IPipelineTableSchema stepInputSchema = GetStepActualInputSchema(pipeline, step);

        yield return new StepHasNoColumnsValidationRule(validationContext, stepSchema);

        yield return new StepHasNoCyclicDependenciesFromPipelinesValidationRule(
            validationContext, WarehouseOperationNodeFactory);

        yield return new StepHasNoCyclicDependenciesFromInheritedScriptsValidationRule(
            validationContext, WarehouseOperationNodeFactory, WarehouseOperationWithDependenciesFactory);

        // Only history steps contribute rules here, and every other step kind adds nothing.
        foreach (IValidationRule stepRule in StepRules(validationContext, step))
            yield return stepRule;

        // Each output column is checked against the whole step schema and the input schema it is
        // derived from.
        foreach (IValidationRule stepOutColumnRule in OutColumnRules(
                     validationContext, stepSchema, stepInputSchema))
            yield return stepOutColumnRule;

        // Each input column is checked against the step's output schema.
        foreach (IValidationRule stepInColumnRule in InColumnRules(
                     validationContext, stepSchema, stepInputSchema))
            yield return stepInColumnRule;

        foreach (IValidationRule transformRule in TransformRules(
                     validationContext, pipeline, step)) yield return transformRule;

        foreach (IValidationRule transformColumnRule in
            TransformColumnRules(validationContext, step))
            yield return transformColumnRule;
    }

    private IEnumerable<IValidationRule> TransformColumnRules(ValidationContext validationContext,
        IStep step)
    {
        // The list is materialised because it is walked twice: once for the columns and once for
        // the name lookup.
        IReadOnlyList<IPipelineTableSchema> allSchemas = StepTransforms
            .PostTransformSchemas(step, CommonOutputStepTemplateReferenceHydrater)
            .Select(s => s.Item2)
            .ToList();

        // Columns from all schemas are flattened last schema first and keyed by Id, so each column
        // id produces one entry and one set of rules.
        var allColumns = allSchemas.Reverse().SelectMany(s => s.Columns).ToDictionarySafe(c => c.Id).Values;

        // A single name lookup over all schemas is built once and shared by every column's rules.
        var columnNameLookup = new SchemaColumnNameLookup(NameCheckerFactory.CreateColumnNameChecker(), allSchemas);

        return allColumns.SelectMany(column =>
            TransformOutColumnRuleSet.GetRules(validationContext, column, allSchemas, columnNameLookup));
    }

    private IEnumerable<IValidationRule> StepRules(IValidationContext validationContext, IStep step)
    {
        IEnumerable<IValidationRule> none = Enumerable.Empty<IValidationRule>();

        // Of the twelve handlers, only the eighth returns rules, passing its step to
        // HistoryRuleSet. The rest share one empty sequence.
        return step.Match(
            _ => none,
            _ => none,
            _ => none,
            _ => none,
            _ => none,
            _ => none,
            _ => none,
            history => HistoryRuleSet.GetRules(validationContext, history),
            _ => none,
            _ => none,
            _ => none,
            _ => none);
    }

    private IEnumerable<IValidationRule> TransformRules(ValidationContext validationContext,
        IPipeline pipeline, IStep step)
    {
        // One resolver over the pipeline's parameters is built per call and shared by the rules of
        // every transform.
        var parameterResolver = new DomainModel.Parameters.ParameterResolver(PipelineParametersProvider.ParametersFor(pipeline));

        // Each pair from PreTransformSchemas has its Item1 and Item2 passed to
        // TransformRulesProvider as they stand.
        return StepTransforms
            .PreTransformSchemas(step,
                CommonOutputStepTemplateReferenceHydrater)
            .SelectMany(pts => TransformRulesProvider.GetRules(validationContext, pipeline,
                pts.Item1, parameterResolver, PipelineReferenceFactory, pts.Item2));
    }

    private IEnumerable<IValidationRule> OutColumnRules(ValidationContext validationContext,
        IPipelineTableSchema stepSchema, IPipelineTableSchema stepInputSchema)
    {
        return stepSchema.Columns
            .SelectMany(column =>
                StepOutColumnRuleSet.GetRules(validationContext, column, stepSchema, stepInputSchema));
    }

    private IEnumerable<IValidationRule> InColumnRules(
        ValidationContext validationContext,
        IPipelineTableSchema stepSchema, IPipelineTableSchema stepInputSchema)
    {
        return stepInputSchema.Columns.SelectMany(column =>
            StepInColumnRuleSet.GetRules(
                validationContext, column, stepSchema));
    }

    private static IPipelineTableSchema GetStepActualInputSchema(
        IPipeline pipeline, IStep step)
    {
        // The first step reads from the loader's staging table. Every later step reads the output
        // schema of the step just before it.
        return pipeline.Steps.First().Equals(step)
            ? pipeline.Loader.StagingSchema
            : GetPrecedingStep(pipeline, step).GetSchema();
    }
    
    private static IStep GetPrecedingStep(IPipeline pipeline, IStep step)
    {
        // TakeWhile keeps the steps before the given one. For steps [A, B, C] and step C it yields
        // [A, B], so Last returns B.
        return pipeline.Steps.TakeWhile(s => !s.Equals(step)).Last();
    }
}
