/*
 * Declares an asynchronous, cancellable read of the dimensions selected for one data source, with
 * an unconstrained item type T.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions
{
    public interface IDynamicsAxAppliedDimensionsProvider<T>
    {
        Task<IEnumerable<T>> GetSelectedDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
    }
}
