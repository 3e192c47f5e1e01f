/*
 * Rebuilds an existing union mapping as a host-side-only mapping keyed by an incoming column id;
 * no union step is needed.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Workers
{
    public interface IHostSideUnionFactory
    {
        IHostSideOnlyUnionMapping CreateFromExisting(IUnionMapping existingMapping, ColumnId inColumnId);
    }
}
