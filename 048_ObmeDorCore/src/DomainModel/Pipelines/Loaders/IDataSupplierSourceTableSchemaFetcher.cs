/*
 * Fetches asynchronously the source table schema for a virtual data supplier, taking a table
 * loader argument named overrideSettings.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSupplierSourceTableSchemaFetcher
{
    Task<DataSupplierSourceTableSchema> GetSchema(IVirtualDataSupplier dataSupplier, IFromDataSourceTableLoader overrideSettings, CancellationToken cancellationToken);
}
