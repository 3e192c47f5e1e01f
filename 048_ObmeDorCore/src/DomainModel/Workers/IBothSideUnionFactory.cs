/*
 * Rebuilds an existing union mapping as a both-side mapping for a union step, tying an incoming
 * column id to a union column id.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Workers
{
    public interface IBothSideUnionFactory
    {
        IBothSideUnionMapping CreateFromExisting(IUnionStep unionStep, IUnionMapping existingMapping, ColumnId inColumnId, ColumnId unionColumnId);
    }
}
