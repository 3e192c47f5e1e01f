/*
 * Collects every validation rule for a pipeline that feeds both a warehouse and a cube. GetRules
 * concatenates the rules in a fixed order: warehouse rules (told that a cube exists), hierarchy
 * rules for each dimension hierarchy, pipeline-level analytics rules, rules for each analytics
 * column, and finally tabular rules for each DAX measure when that feature applies. The
 * sub-rule-sets are injected once and reused on every call. The many providers passed to GetRules
 * are only forwarded to the sub-rule-sets that need them. Nothing runs until the returned sequence
 * is enumerated, and each enumeration builds the rules again.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation.Analytics;
using ObmeDor.Core.DomainModel.Validation.Hierarchy;
using ObmeDor.Core.DomainModel.Validation.Relationship.TabularRelationships;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

public class CubeAndWarehousePipelineRuleSet
{
    private readonly WarehousePipelineRuleSet _warehousePipelineRuleSet;
    private readonly PipelineAnalyticsRuleSet _pipelineAnalyticsRuleSet;
    private readonly HierarchyAnalyticsRuleSet _hierarchyAnalyticsRuleSet;
    private readonly ICubeColumnAnalyticsRuleSet _columnAnalyticsRuleSet;
    private readonly ITabularAnalyticsRuleSet _tabularAnalyticsRuleSet;
    private readonly ICubeIdentifiersGenerator _cubeIdentifiersGenerator;
    private readonly ColumnWithAnalyticsBuilder _columnWithAnalyticsBuilder;

    public CubeAndWarehousePipelineRuleSet(
        WarehousePipelineRuleSet warehousePipelineRuleSet,
        PipelineAnalyticsRuleSet pipelineAnalyticsRuleSet,
        HierarchyAnalyticsRuleSet hierarchyAnalyticsRuleSet,
        ICubeColumnAnalyticsRuleSet columnAnalyticsRuleSet,
        ITabularAnalyticsRuleSet tabularAnalyticsRuleSet,
        ICubeIdentifiersGenerator cubeIdentifiersGenerator,
        ColumnWithAnalyticsBuilder columnWithAnalyticsBuilder)
    {
        _warehousePipelineRuleSet = warehousePipelineRuleSet;
        _pipelineAnalyticsRuleSet = pipelineAnalyticsRuleSet;
        _hierarchyAnalyticsRuleSet = hierarchyAnalyticsRuleSet;
        _columnAnalyticsRuleSet = columnAnalyticsRuleSet;
        _tabularAnalyticsRuleSet = tabularAnalyticsRuleSet;
        _cubeIdentifiersGenerator = cubeIdentifiersGenerator;
        _columnWithAnalyticsBuilder = columnWithAnalyticsBuilder;
    }

    /// <summary>
    /// Because this is an iterator, the arguments are not touched at call time. Earlier groups are
    /// yielded before later groups are built, so a consumer that stops early never builds the later
    /// groups.
    /// </summary>
    public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IPipeline pipeline,
        IPipelineTableSchema pipelineSchema, ITabularRelationshipGraphProvider tabularRelationshipGraphProvider,
        ICachedDataInfoProvider dataInfoProvider, IPipelineAttributeNamesProvider attributeNamesProvider,
        IPipelineHierarchyNamesProvider hierarchyNamesProvider,
        IAttributeDependencyCycleProvider dependencyCycleProvider,
        IParameterResolver parameterResolver, CubeRelationshipSet cubeRelationshipSet)
    {
        // Passing hasCube: true tells the warehouse rule set that this pipeline also has a cube,
        // unlike a warehouse-only pipeline.
        foreach (var validationRule in _warehousePipelineRuleSet.GetRules(
                     validationContext, 
                     pipeline,
                     pipelineSchema,
                     tabularRelationshipGraphProvider,
                     dataInfoProvider,
                     parameterResolver,
                     cubeRelationshipSet,
                     hasCube: true))
        {
            yield return validationRule;
        }

        foreach (var validationRule in HierarchyAnalyticsRules(validationContext, pipeline, pipelineSchema, attributeNamesProvider,
                     hierarchyNamesProvider))
        {
            yield return validationRule;
        }

        foreach (var validationRule in PipelineAnalyticsRules(validationContext, pipelineSchema))
        {
            yield return validationRule;
        }

        foreach (var validationRule in ColumnAnalyticsRules(validationContext, pipeline, pipelineSchema,
                     attributeNamesProvider, hierarchyNamesProvider, dataInfoProvider,
                     dependencyCycleProvider, parameterResolver))
        {
            yield return validationRule;
        }

        // The tabular group comes last, and it can be empty.
        foreach (var validationRule in TabularAnalyticsRules(validationContext, pipeline, pipelineSchema))
        {
            yield return validationRule;
        }
    }

    private IEnumerable<IValidationRule> HierarchyAnalyticsRules(ValidationContext validationContext,
        IPipeline pipeline, IPipelineTableSchema pipelineSchema, IPipelineAttributeNamesProvider attributeNamesProvider, IPipelineHierarchyNamesProvider hierarchyNamesProvider) =>
        pipeline.Analytics.DimensionHierarchies.SelectMany(hierarchy => _hierarchyAnalyticsRuleSet.GetRules(
            validationContext, hierarchy, pipeline, pipelineSchema, attributeNamesProvider,
            hierarchyNamesProvider, _cubeIdentifiersGenerator));

    /// <summary>
    /// Pipeline-level analytics rules need only the schema and the context, not the pipeline
    /// itself.
    /// </summary>
    private IEnumerable<IValidationRule> PipelineAnalyticsRules(ValidationContext validationContext,
        IPipelineTableSchema pipelineTableSchema) =>
        _pipelineAnalyticsRuleSet.GetRules(validationContext, pipelineTableSchema);

    private IEnumerable<IValidationRule> ColumnAnalyticsRules(ValidationContext validationContext, IPipeline pipeline,
        IPipelineTableSchema pipelineTableSchema, IPipelineAttributeNamesProvider attributeNamesProvider,
        IPipelineHierarchyNamesProvider hierarchyNamesProvider, ICachedDataInfoProvider dataInfoProvider,
        IAttributeDependencyCycleProvider dependencyCycleProvider, IParameterResolver parameterResolver)
    {
        // The columns are built once per call, and the whole collection is passed to each column's
        // rules alongside the single column, so every column is checked against the full set.
        var columnsWithAnalytics =
            _columnWithAnalyticsBuilder.Build(pipeline, pipelineTableSchema);
        
        return columnsWithAnalytics.SelectMany(columnWithAnalytics =>
            _columnAnalyticsRuleSet.GetRules(
                validationContext, pipelineTableSchema, columnWithAnalytics,
                columnsWithAnalytics, attributeNamesProvider, hierarchyNamesProvider,
                dataInfoProvider, dependencyCycleProvider, parameterResolver));
    }

    private IEnumerable<IValidationRule> TabularAnalyticsRules(ValidationContext validationContext, IPipeline pipeline,
        IPipelineTableSchema pipelineTableSchema)
    {
        // Both conditions are read when this method runs, which happens during enumeration of
        // GetRules rather than when GetRules is called. If either one is off, no tabular rules are
        // produced.
        if (ModellerCoreSwitch.PipelineDaxTab.Enabled && validationContext.Model.SupportsTabularDeployment())
        {
            return pipeline.DaxMeasures()
                .SelectMany(measure =>
                    _tabularAnalyticsRuleSet.GetRules(validationContext, measure, pipelineTableSchema));
        }

        // Returns an empty sequence rather than null, so the foreach in GetRules needs no null
        // check.
        return System.Array.Empty<IValidationRule>();
    }
}
