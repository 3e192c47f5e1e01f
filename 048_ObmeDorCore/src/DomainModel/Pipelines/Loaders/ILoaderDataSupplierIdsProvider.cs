/*
 * Lists the data supplier ids used by a loader.
 */
using ObmeDor.Core.DomainModel.Source;
using System.Collections.Generic;
using System.Threading;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface ILoaderDataSupplierIdsProvider
{
    /// <summary>
    /// Returns an IEnumerable, and the token allows cancellation.
    /// </summary>
    IEnumerable<DataSupplierId> GetDataSupplierIds(
        ILoader loader,
        CancellationToken cancellationToken);
}
