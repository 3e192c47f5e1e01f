/*
 * Creates each of the three kinds of union mapping from scratch: host-side only from an incoming
 * column, union-side only from a union step's column, or both-side pairing the two.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Workers
{
    public interface IUnionMappingFactory
    {
        IHostSideOnlyUnionMapping CreateHostSideOnly(ColumnId inColumnId);

        IBothSideUnionMapping CreateBothSide(IUnionStep unionStep, ColumnId inColumnId, ColumnId unionColumnId);

        IUnionSideOnlyUnionMapping CreateUnionSideOnly(IUnionStep unionStep, ColumnId unionColumnId);
    }
}
