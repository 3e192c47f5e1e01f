/*
 * Expands a virtual data supplier into concrete data suppliers: all of them, synchronously or as a
 * task, or only those for the selected companies; each call accepts a cancellation token.
 */
using ObmeDor.Core.DomainModel.Processing;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSuppliersProvider
{
    IEnumerable<IDataSupplier> GetAllDataSuppliers(IVirtualDataSupplier virtualDataSupplier, CancellationToken cancellationToken);
    Task<IEnumerable<IDataSupplier>> GetAllDataSuppliersAsync(IVirtualDataSupplier virtualDataSupplier, CancellationToken cancellationToken);
    IEnumerable<IDataSupplier> GetDataSuppliersForSelectedCompanies(IVirtualDataSupplier virtualDataSupplier, ISelectedCompanies selectedCompanies, CancellationToken cancellationToken);
}
