/*
 * Asynchronously fetches the source table schemas for the given virtual data suppliers of a table
 * loader, honouring a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface IVirtualDataSuppliersSchemaProvider
    {
        Task<IEnumerable<DataSupplierSourceTableSchema>>
            GetDataSupplierSchemas(IFromDataSourceTableLoader loader, IEnumerable<IVirtualDataSupplier> virtualDataSuppliers, CancellationToken cancellationToken);
    }
}
