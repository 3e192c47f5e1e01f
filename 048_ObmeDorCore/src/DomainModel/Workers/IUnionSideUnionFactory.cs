/*
 * Rebuilds an existing union mapping as a union-side-only mapping for a step and a union column
 * id.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Workers
{
    public interface IUnionSideUnionFactory
    {
        IUnionSideOnlyUnionMapping CreateFromExisting(IUnionStep step, IUnionMapping existingMapping, ColumnId unionColumnId);
    }
}
