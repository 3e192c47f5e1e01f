/*
 * Combines a cancellable, asynchronous read of all org hierarchies for a data source with the
 * RefreshOrgHierarchies operation it inherits.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public interface IDynamicsAxOrgHierarchies : IDynamicsAxOrgHierarchiesRefresher
    {
        Task<IReadOnlyList<DynamicsAxOrgHierarchy>> GetOrgHierarchies(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
    }
}
