/*
 * Declares three ways to set how a union step feeds an output column: from the union side only,
 * from the host side only, or from both. Each takes the output column id explicitly, and the
 * both-side form needs the host input column and the union column together.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IAddOrChangeUnionMappingUpdater
{
    void ChangeToUnionSideOnlyMapping(IPipeline pipeline, IUnionStep unionStep, ColumnId unionColumnId, ColumnId outputColumnId);

    void ChangeToHostSideOnlyMapping(IPipeline pipeline, IUnionStep unionStep, ColumnId inColumnId, ColumnId outputColumnId);

    void ChangeToBothSideMapping(
        IPipeline pipeline,
        IUnionStep unionStep,
        ColumnId inColumnId,
        ColumnId unionColumnId,
        ColumnId outputColumnId);
}
