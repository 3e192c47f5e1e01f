/*
 * Routes each mapping change on a union step to one of two updaters, depending on whether the step
 * already has a mapping for the output column. With none, the add updater creates one; otherwise
 * the change updater rewrites the existing mapping it is handed. All three methods follow the same
 * lookup-then-branch shape.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public class AddOrChangeUnionMappingUpdater : IAddOrChangeUnionMappingUpdater
{
    private readonly IAddUnionMappingUpdater    addUnionMappingUpdater;
    private readonly IChangeUnionMappingUpdater changeUnionMappingUpdater;

    public AddOrChangeUnionMappingUpdater(IAddUnionMappingUpdater addUnionMappingUpdater, IChangeUnionMappingUpdater changeUnionMappingUpdater)
    {
        this.addUnionMappingUpdater    = addUnionMappingUpdater;
        this.changeUnionMappingUpdater = changeUnionMappingUpdater;
    }

    public void ChangeToUnionSideOnlyMapping(IPipeline pipeline, IUnionStep unionStep, ColumnId unionColumnId, ColumnId outputColumnId)
    {
        // A null result means no mapping exists yet; outputColumnId is used only for this lookup,
        // and the add path receives just the source column.
        var unionMapping = unionStep.UnionSettings.GetColumnSettings(outputColumnId);
        if (unionMapping == null) addUnionMappingUpdater.AddUnionSideOnlyMapping(pipeline, unionStep, unionColumnId);
        else changeUnionMappingUpdater.ChangeToUnionSideOnlyMapping(pipeline, unionStep, unionColumnId, unionMapping);
    }

    public void ChangeToHostSideOnlyMapping(IPipeline pipeline, IUnionStep unionStep, ColumnId inColumnId, ColumnId outputColumnId)
    {
        var unionMapping = unionStep.UnionSettings.GetColumnSettings(outputColumnId);
        if (unionMapping == null) addUnionMappingUpdater.AddHostSideOnlyMapping(pipeline, unionStep, inColumnId);
        else changeUnionMappingUpdater.ChangeToHostSideOnlyMapping(pipeline, unionStep, inColumnId, unionMapping);
    }

    public void ChangeToBothSideMapping(IPipeline pipeline, IUnionStep unionStep, ColumnId inColumnId, ColumnId unionColumnId, ColumnId outputColumnId)
    {
        // The both-side case passes both source columns to whichever updater is chosen.
        var unionMapping = unionStep.UnionSettings.GetColumnSettings(outputColumnId);
        if (unionMapping == null) addUnionMappingUpdater.AddBothSideMapping(pipeline, unionStep, inColumnId, unionColumnId);
        else changeUnionMappingUpdater.ChangeToBothSideMapping(pipeline, unionStep, inColumnId, unionColumnId, unionMapping);
    }
}
