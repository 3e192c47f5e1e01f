/*
 * Declares an asynchronous, cancellable read of the org hierarchies selected for one data source,
 * returned as a sequence of DynamicsAxOrgHierarchy.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public interface IDynamicsAxAppliedOrgHierarchiesProvider
    {
        Task<IEnumerable<DynamicsAxOrgHierarchy>> GetSelectedOrgHierarchies(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
    }
}
