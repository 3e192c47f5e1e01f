/*
 * Declares switching an existing union mapping to union-side only, host-side only, or both sides.
 * Each call receives the original IUnionMapping being replaced, where the add-or-change contract
 * takes an output column id instead.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IChangeUnionMappingUpdater
{
    void ChangeToUnionSideOnlyMapping(IPipeline pipeline, IUnionStep unionStep, ColumnId unionColumnId, IUnionMapping originalMapping);

    void ChangeToHostSideOnlyMapping(IPipeline pipeline, IUnionStep unionStep, ColumnId inColumnId, IUnionMapping originalMapping);

    void ChangeToBothSideMapping(
        IPipeline pipeline,
        IUnionStep unionStep,
        ColumnId inColumnId,
        ColumnId unionColumnId,
        IUnionMapping originalMapping);
}
