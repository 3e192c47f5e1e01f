/*
 * Builds the lazily evaluated sequence of validation rules for one cube column and its analytics
 * settings. The constructor keeps six shared collaborators. GetRules joins them with per-call
 * inputs after pointing the validation context at the given column. It then yields a fixed set of
 * rules, two more for each additional key column, three that need cube capabilities when a model
 * server is connected, and one more when the pipeline has a history step. Because GetRules is an
 * iterator, the connection and history-step checks run only when enumeration reaches them, not
 * when the method is called.
 */
using System.Collections.Generic;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Validation.Pipeline;

#pragma warning disable CS0612

namespace ObmeDor.Core.DomainModel.Validation.Analytics;

/// <summary>
/// Keeps no per-column state beyond its readonly collaborators, so one instance can produce rule
/// sets for many columns.
/// </summary>
public class CubeColumnAnalyticsRuleSet : ICubeColumnAnalyticsRuleSet
{
    /// <summary>
    /// Stores each dependency as given; nothing here checks for null, so a missing collaborator
    /// fails only when a rule set that uses it is enumerated.
    /// </summary>
    public CubeColumnAnalyticsRuleSet(IAllMeasureNamesProvider allMeasureNamesProvider,
        IModelConnectionProvider modelConnectionProvider, ISanitizingCubeIdentifiersGenerator cubeIdentifiersGenerator,
        IIsDataTypeSupportedInCubeColumnJudge isDataTypeSupportedInCubeColumnJudge, IHistoryStepProvider historyStepProvider,
        ILinkTemplateResolver linkTemplateResolver)
    {
        this.allMeasureNamesProvider = allMeasureNamesProvider;
        this.modelConnectionProvider = modelConnectionProvider;
        this.cubeIdentifiersGenerator = cubeIdentifiersGenerator;
        this.isDataTypeSupportedInCubeColumnJudge = isDataTypeSupportedInCubeColumnJudge;
        this.historyStepProvider = historyStepProvider;
        this.linkTemplateResolver = linkTemplateResolver;
    }

    /// <summary>
    /// Only builds rule objects and never evaluates them; the caller enumerates the sequence and
    /// runs each rule. Because this is an iterator, none of the body, including the context copy,
    /// runs until enumeration starts.
    /// </summary>
    public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IPipelineTableSchema pipelineSchema,
        IColumnWithAnalytics columnAnalytics, IReadOnlyList<IColumnWithAnalytics> columnsWithAnalytics,
        IPipelineAttributeNamesProvider attributeNamesProvider, IPipelineHierarchyNamesProvider hierarchyNamesProvider,
        ICachedDataInfoProvider dataInfoProvider, IAttributeDependencyCycleProvider dependencyCycleProvider,
        DomainModel.Parameters.IParameterResolver parameterResolver)
    {
        // The with expression copies the context record and sets ColumnWithAnalytics, leaving the
        // caller's context unchanged. Every rule below, and the additional-key loop, reads the
        // column from this copy.
        validationContext = validationContext with {ColumnWithAnalytics = columnAnalytics};

        yield return new MeasureAggregationSupportedForColumnDataTypeValidationRule(validationContext);
        yield return new MeasureAggregationSupportedForMaterializationModeValidationRule(validationContext,
            validationContext.Pipeline);
        yield return new AnalyticsNameColumnValidationRule(validationContext, pipelineSchema);
        yield return new AttributeDisplayParentChildDataTypeValidationRule(validationContext, pipelineSchema);
        yield return new AttributeDisplayParentChildMustBeSingularValidationRule(validationContext, columnsWithAnalytics);
        yield return new AttributeDisplayParentChildAdditionalKeysDataTypeValidationRule(validationContext, pipelineSchema);
        yield return new AttributeDisplayParentChildAdditionalKeysMatchKeyAttributeCountValidationRule(validationContext);
        yield return new LiteModeAttributeDisplayTypeValidationRule(validationContext);
        yield return new AttributeOrderByAttributeExistsValidationRule(validationContext, validationContext.Pipeline,
            columnAnalytics, pipelineSchema);
        yield return new AttributeOrderByAttributeEnabledValidationRule(validationContext, validationContext.Pipeline,
            columnAnalytics, pipelineSchema);
        yield return new AttributeOrderByAttributeIsPropertyValidationRule(validationContext, validationContext.Pipeline,
            columnAnalytics, pipelineSchema);
        yield return new AttributePropertyOfAttributeExistsValidationRule(validationContext, pipelineSchema);
        yield return new AttributePropertyOfAttributeEnabledValidationRule(validationContext, pipelineSchema);
        yield return new AttributePropertyOfAttributeDisplayTypeValidationRule(validationContext, pipelineSchema);
        yield return new AttributePropertyOfAttributeGranularityDataValidationRule(validationContext, dataInfoProvider, pipelineSchema);
        yield return new AttributePropertyCycleValidationRule(validationContext, dependencyCycleProvider);
        yield return new AttributeOwnAdditionalKeyColumnValidationRule(validationContext);
        yield return new ColumnValidDataTypeValidationRule(validationContext, isDataTypeSupportedInCubeColumnJudge);
        yield return new PrimaryKeyAttributeEnabledValidationRule(validationContext, pipelineSchema);
        yield return new KeyAttributeDisplayTypeValidationRule(validationContext, pipelineSchema);
        yield return new DistinctCountMeasureDoesNotHaveNullValuesValidationRule(validationContext, dataInfoProvider);
        // A new PipelineTypeJudge is created each time the sequence is enumerated, rather than
        // being injected like the other collaborators.
        yield return new LastNonEmptyMeasureAggregationRelatedToDateDimensionValidationRule(validationContext,
            new PipelineTypeJudge());

        // Yields a pair of rules for each additional key column: a missing-column check and a
        // data-type check. With three keys this adds six rules, and an empty list adds none.
        foreach (ILocalColumnReference additionalKeyColumn in validationContext.ColumnWithAnalytics.AttributeAnalytics
            .AdditionalKeyColumns)
        {
            yield return new AttributeAdditionalKeyColumnMissingValidationRule(validationContext, additionalKeyColumn,
                pipelineSchema);
            yield return new AttributeAdditionalKeyColumnInvalidDataTypeValidationRule(validationContext,
                additionalKeyColumn, isDataTypeSupportedInCubeColumnJudge, pipelineSchema);
        }

        // The null-conditional chain yields null when no model server is connected, so the three
        // capability-based rules below are left out. The connection state is read when enumeration
        // reaches this line, not when GetRules is called.
        ICubeCapabilities? cubeCapabilities = modelConnectionProvider.ModelServer?.Cube.Capabilities;
        if (cubeCapabilities != null)
        {
            yield return new AverageMeasureAggregationSupportedValidationRule(validationContext, cubeCapabilities);
            yield return new LastNonEmptyMeasureAggregationSupportedValidationRule(validationContext, cubeCapabilities);
            yield return new MeasureGroupDoesNotHaveMultipleDistinctCountMeasuresValidationRule(validationContext,
                columnsWithAnalytics, cubeCapabilities);
        }
        // The naming and link rules from here on are yielded whether or not a model server is
        // available.
        yield return new AttributeNamesUniqueValidationRule(validationContext, attributeNamesProvider, hierarchyNamesProvider,
            cubeIdentifiersGenerator);
        // Measure name uniqueness takes the schema, all known measure names and a fresh
        // ColumnWithAnalyticsBuilder, so it can check this column against the pipeline's other
        // measures.
        yield return new MeasureNamesUniqueValidationRule(validationContext, pipelineSchema, allMeasureNamesProvider,
            cubeIdentifiersGenerator, new ColumnWithAnalyticsBuilder());
        yield return new MeasureNameNotEmptyValidationRule(validationContext);
        yield return new LinkTemplateMissingValidationRule(validationContext);
        yield return new LinkTemplateNotResolvableValidationRule(validationContext, parameterResolver);
        yield return new LinkFormatAttributesAreAllMappedValidationRule(validationContext, linkTemplateResolver,
            parameterResolver);
        yield return new LinkFormatAttributeColumnMissingValidationRule(validationContext, pipelineSchema);
        yield return new LinkFormatAttributeIsPropertyOfLinkAttributeValidationRule(validationContext, pipelineSchema);

        // The history step is looked up for the context's pipeline at enumeration time. If none is
        // found, the sequence ends without the snapshot aggregation rule.
        IHistoryStep? historyStep = historyStepProvider.GetHistoryStep(validationContext.Pipeline);
        if (historyStep != null)
        {
            yield return new HistorySnapshotMeasureAggregationTypeIsValidValidationRule(validationContext, historyStep,
                columnAnalytics);
        }
    }

    /// <summary>
    /// These fields are assigned only in the constructor and are shared by every rule sequence this
    /// instance produces.
    /// </summary>
    private readonly IAllMeasureNamesProvider allMeasureNamesProvider;
    private readonly IModelConnectionProvider modelConnectionProvider;
    private readonly ISanitizingCubeIdentifiersGenerator cubeIdentifiersGenerator;
    private readonly IIsDataTypeSupportedInCubeColumnJudge isDataTypeSupportedInCubeColumnJudge;
    private readonly IHistoryStepProvider historyStepProvider;
    private readonly ILinkTemplateResolver linkTemplateResolver;
}
