/*
 * Switches a union step's column mapping between three forms: union side only, host side only, or
 * both sides. Each public method first removes the other mappings that clash with the chosen
 * column or columns. It then builds the replacement with the matching factory and swaps it in for
 * the original mapping. When the swap changes the output column id, the id change is cascaded and
 * column references are refreshed. In every case, column changes are then cascaded after the union
 * step, and the output column's data info is cleared.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public class ChangeUnionMappingUpdater : IChangeUnionMappingUpdater
{
    private readonly IChangeColumnIdStepCascader changeColumnIdStepCascader;
    private readonly IChangeColumnStepCascader changeColumnStepCascader;
    private readonly IClearColumnDataInfoUpdater clearColumnDataInfoUpdater;
    private readonly IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater;

    private readonly IHostSideUnionFactory hostSideUnionFactory;
    private readonly IBothSideUnionFactory bothSideUnionFactory;
    private readonly IUnionSideUnionFactory unionSideUnionFactory;

    public ChangeUnionMappingUpdater(
        IChangeColumnIdStepCascader changeColumnIdStepCascader,
        IChangeColumnStepCascader changeColumnStepCascader,
        IClearColumnDataInfoUpdater clearColumnDataInfoUpdater,
        IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater,
        IHostSideUnionFactory hostSideUnionFactory,
        IBothSideUnionFactory bothSideUnionFactory,
        IUnionSideUnionFactory unionSideUnionFactory)
    {
        this.changeColumnIdStepCascader = changeColumnIdStepCascader;
        this.changeColumnStepCascader = changeColumnStepCascader;
        this.clearColumnDataInfoUpdater = clearColumnDataInfoUpdater;
        this.pipelineColumnReferencesUpdater = pipelineColumnReferencesUpdater;
        this.hostSideUnionFactory = hostSideUnionFactory;
        this.bothSideUnionFactory = bothSideUnionFactory;
        this.unionSideUnionFactory = unionSideUnionFactory;
    }

    public void ChangeToUnionSideOnlyMapping(IPipeline pipeline, IUnionStep unionStep, ColumnId unionColumnId,
        IUnionMapping originalMapping)
    {
        // Clashing mappings are removed before the factory runs, so the factory sees the union
        // settings without them.
        RemoveMappingsClashingWithUnionColumn(unionStep, unionColumnId, originalMapping);
        ReplaceMappingAndCascade(pipeline, unionStep, originalMapping,
            unionSideUnionFactory.CreateFromExisting(unionStep, originalMapping, unionColumnId));
    }

    public void ChangeToHostSideOnlyMapping(IPipeline pipeline, IUnionStep unionStep, ColumnId inColumnId,
        IUnionMapping originalMapping)
    {
        RemoveMappingsClashingWithInColumn(unionStep, inColumnId, originalMapping);
        ReplaceMappingAndCascade(pipeline, unionStep, originalMapping,
            hostSideUnionFactory.CreateFromExisting(originalMapping, inColumnId));
    }

    public void ChangeToBothSideMapping(IPipeline pipeline, IUnionStep unionStep, ColumnId inColumnId,
        ColumnId unionColumnId, IUnionMapping originalMapping)
    {
        // Clashes are removed on both sides, in-column first, so neither chosen column remains
        // mapped by another mapping.
        RemoveMappingsClashingWithInColumn(unionStep, inColumnId, originalMapping);
        RemoveMappingsClashingWithUnionColumn(unionStep, unionColumnId, originalMapping);

        ReplaceMappingAndCascade(pipeline, unionStep, originalMapping,
            bothSideUnionFactory.CreateFromExisting(unionStep, originalMapping, inColumnId, unionColumnId));
    }

    private void ReplaceMappingAndCascade(IPipeline pipeline, IUnionStep unionStep,
        IUnionMapping originalMapping, IUnionMapping newMapping)
    {
        // Removing before adding keeps the original and the new mapping from coexisting in the
        // settings.
        unionStep.UnionSettings.RemoveSettings(originalMapping);
        unionStep.UnionSettings.AddSettings(newMapping);

        if (originalMapping.OutputColumnId != newMapping.OutputColumnId)
        {
            // The pair order matters: the first pair moves any existing use of the new output id
            // onto a fresh random id, and the second pair renames the old output id to the new
            // one. E.g. old X, new Y: Y first becomes a fresh id Z, then X becomes Y, so Y never
            // names two columns.
            changeColumnIdStepCascader.CascadeChangeColumnId(pipeline, unionStep, new (ColumnId, ColumnId)[]
            {
                (newMapping.OutputColumnId, new ColumnId(Guid.NewGuid().ToString())),
                (originalMapping.OutputColumnId, newMapping.OutputColumnId)
            }.ToList());
            // References are refreshed once, after the whole id cascade has finished.
            pipelineColumnReferencesUpdater.Update(pipeline);
        }

        // This runs for the new output id whether or not the id changed, so steps after the union
        // step are always updated for the altered mapping.
        changeColumnStepCascader.CascadeColumnChangesAfterStep(pipeline, unionStep.Id, newMapping.OutputColumnId);
        clearColumnDataInfoUpdater.ClearColumnDataInfo(pipeline, newMapping.OutputColumnId, unionStep.Id);
    }

    private static void RemoveMappingsClashingWithInColumn(IUnionStep unionStep, ColumnId inColumnId,
        IUnionMapping originalMapping)
    {
        // ToArray materialises the matches before any removal, so the settings are not modified
        // while the query over them is still being enumerated. The original mapping is excluded
        // because ReplaceMappingAndCascade removes it itself.
        unionStep.UnionSettings.GetMatchingMappingsAgainstInColumn(inColumnId)
            .Where(m => m != originalMapping)
            .ToArray()
            .ForEach(m => unionStep.UnionSettings.RemoveSettings(m));
    }

    private static void RemoveMappingsClashingWithUnionColumn(IUnionStep unionStep, ColumnId unionColumnId,
        IUnionMapping originalMapping)
    {
        // Same pattern as above, but matched against the union column instead of the in column.
        unionStep.UnionSettings.GetMatchingMappingsAgainstUnionColumn(unionColumnId)
            .Where(m => m != originalMapping)
            .ToArray()
            .ForEach(m => unionStep.UnionSettings.RemoveSettings(m));
    }
}
