/*
 * Declares an asynchronous, cancellable lookup of the foreign-key IColumn that links a pipeline to
 * one org hierarchy.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public interface IDynamicsAxOrgHierarchyFkColumnProvider
    {
        Task<IColumn> GetFkColumn(IPipeline pipeline, DynamicsAxOrgHierarchy orgHierarchy, CancellationToken cancellationToken);
    }
}
