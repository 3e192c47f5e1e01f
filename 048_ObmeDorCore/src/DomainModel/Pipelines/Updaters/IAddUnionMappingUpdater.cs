/*
 * Declares adding a union step mapping of one of three kinds: host-side only with an input column,
 * union-side only with a union column, or both sides with one of each. Unlike the add-or-change
 * contract, no output column id is passed.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IAddUnionMappingUpdater
{
    void AddHostSideOnlyMapping(IPipeline pipeline, IUnionStep unionStep, ColumnId inColumnId);

    void AddBothSideMapping(IPipeline pipeline, IUnionStep unionStep, ColumnId inColumnId, ColumnId unionColumnId);

    void AddUnionSideOnlyMapping(IPipeline pipeline, IUnionStep unionStep, ColumnId unionColumnId);
}
