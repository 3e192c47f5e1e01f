/*
 * Adds a new column mapping to a union step in one of three forms: from the host input only, from
 * the union input only, or from both. Each path first removes existing mappings that match the
 * source column or columns. It then builds the new mapping through the factory, adds it to the
 * union settings and cascades its output column. The both-side path then clears stored data info
 * for that output column from the union step on. The union-side path copies the union pipeline's
 * analytics for the source column onto the output column.
 */
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public class AddUnionMappingUpdater : IAddUnionMappingUpdater
{
    private readonly IUnionMappingFactory            unionMappingFactory;
    private readonly IClearColumnDataInfoUpdater     clearColumnDataInfoUpdater;
    private readonly IAddAndUpdateColumnsStepCascader addAndUpdateColumnStepCascader;

    public AddUnionMappingUpdater
    (
        IUnionMappingFactory            unionMappingFactory,
        IClearColumnDataInfoUpdater     clearColumnDataInfoUpdater,
        IAddAndUpdateColumnsStepCascader addAndUpdateColumnStepCascader
    )
    {
        this.unionMappingFactory          = unionMappingFactory;
        this.clearColumnDataInfoUpdater   = clearColumnDataInfoUpdater;
        this.addAndUpdateColumnStepCascader = addAndUpdateColumnStepCascader;
    }

    public void AddHostSideOnlyMapping(IPipeline pipeline, IUnionStep unionStep, ColumnId inColumnId)
    {
        RemoveMappingsClashingWithInColumn(unionStep, inColumnId);
        var newMapping = CreateHostSideOnlyMapping(inColumnId);
        AddMappingAndCascade(pipeline, unionStep, newMapping);
    }

    public void AddBothSideMapping(IPipeline pipeline, IUnionStep unionStep, ColumnId inColumnId, ColumnId unionColumnId)
    {
        // Mappings matching either the input column or the union column are removed before the new
        // one is added.
        RemoveMappingsClashingWithInColumn(unionStep, inColumnId);
        RemoveMappingsClashingWithUnionColumn(unionStep, unionColumnId);
        var newMapping = CreateBothSideMapping(unionStep, inColumnId, unionColumnId);
        AddMappingAndCascade(pipeline, unionStep, newMapping);
        // Runs last, once the mapping and its cascade are in place; only the both-side path clears
        // existing data info for the output column.
        clearColumnDataInfoUpdater.ClearColumnDataInfo(pipeline, newMapping.OutputColumnId, unionStep.Id);
    }

    public void AddUnionSideOnlyMapping(IPipeline pipeline, IUnionStep unionStep, ColumnId unionColumnId)
    {
        RemoveMappingsClashingWithUnionColumn(unionStep, unionColumnId);
        var newMapping = CreateUnionSideOnlyMapping(unionStep, unionColumnId);
        AddMappingAndCascade(pipeline, unionStep, newMapping);
        PopulateUnionSideAnalytics(pipeline, unionStep, newMapping);
    }

    private static void RemoveMappingsClashingWithInColumn(IUnionStep unionStep, ColumnId inColumnId)
    {
        // ToArray collects all matches before any RemoveSettings call, so the settings are not
        // changed while the matching query is still being enumerated.
        unionStep.UnionSettings.GetMatchingMappingsAgainstInColumn(inColumnId)
                 .ToArray()
                 .ForEach(unionStep.UnionSettings.RemoveSettings);
    }

    private static void RemoveMappingsClashingWithUnionColumn(IUnionStep unionStep, ColumnId unionColumnId)
    {
        unionStep.UnionSettings.GetMatchingMappingsAgainstUnionColumn(unionColumnId)
                 .ToArray()
                 .ForEach(unionStep.UnionSettings.RemoveSettings);
    }

    private void AddMappingAndCascade(IPipeline pipeline, IUnionStep unionStep, IUnionMapping newMapping)
    {
        unionStep.UnionSettings.AddSettings(newMapping);
        addAndUpdateColumnStepCascader.CascadeAddAndUpdateColumn(newMapping.OutputColumnId, unionStep, pipeline);
    }

    private static void PopulateUnionSideAnalytics(IPipeline pipeline, IUnionStep unionStep, IUnionSideOnlyUnionMapping mapping)
    {
        var unionPipeline = unionStep.UnionSettings.UnionPipeline;
        // With no union pipeline attached, the output column's analytics are left as they were.
        if (unionPipeline != null)
        {
            // The entry becomes the result of Clone on the union column's analytics, or null when
            // the union pipeline holds none for that column.
            pipeline.Analytics[mapping.OutputColumnId] = unionPipeline.Analytics.ColumnAnalytics.TryGetValue
                                                                 (mapping.UnionColumnId, out var analytics)
                                                              ? analytics.Clone()
                                                              : null;
            // The new column's attribute display type is set to Drillthrough only behind the
            // feature switch, and only when the pipeline's analytics have both measure group and
            // dimension enabled.
            if (ModellerCoreSwitch.DetailAttributeDisplayType.Enabled)
            {
                var pipelineAnalytics = pipeline.Analytics;
                if (pipelineAnalytics is { MeasureGroupEnabled: true, DimensionEnabled: true })
                    pipeline.Analytics[mapping.OutputColumnId].AttributeAnalytics.AttributeDisplayType = AttributeDisplayType.Drillthrough;
            }
        }
    }

    private IHostSideOnlyUnionMapping CreateHostSideOnlyMapping(ColumnId inColumnId)
    {
        return unionMappingFactory.CreateHostSideOnly(inColumnId);
    }

    private IBothSideUnionMapping CreateBothSideMapping(IUnionStep unionStep, ColumnId inColumnId, ColumnId unionColumnId)
    {
        return unionMappingFactory.CreateBothSide(unionStep, inColumnId, unionColumnId);
    }

    private IUnionSideOnlyUnionMapping CreateUnionSideOnlyMapping(IUnionStep unionStep, ColumnId unionColumnId)
    {
        return unionMappingFactory.CreateUnionSideOnly(unionStep, unionColumnId);
    }
}
