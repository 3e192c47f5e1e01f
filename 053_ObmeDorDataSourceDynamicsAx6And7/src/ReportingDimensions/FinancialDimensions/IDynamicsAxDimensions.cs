/*
 * Declares an asynchronous, cancellable read of every dimension of type TDimension for one data
 * source, returned as a read-only list.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions
{
    public interface IDynamicsAxDimensions<TDimension> where TDimension : IDynamicsAxDimension
    {
        Task<IReadOnlyList<TDimension>> GetDimensions(IConfiguredDataSource dataSource,
            CancellationToken cancellationToken);
    }
}
