/*
 * Expands one virtual data supplier into concrete data suppliers, one for each source table id
 * that the source-tables provider reports for the virtual supplier's data source and table id,
 * optionally narrowed to selected companies. The synchronous methods block on the async ones, and
 * the all-companies variants pass a fresh AllCompanies selection into the selected-companies path.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Source;

public class DataSuppliersProvider : IDataSuppliersProvider
{
    private readonly IDataSourceSourceTablesProvider sourceTablesProvider;

    public DataSuppliersProvider(IDataSourceSourceTablesProvider sourceTablesProvider)
    {
        this.sourceTablesProvider = sourceTablesProvider;
    }

    /// <summary>
    /// Blocks the caller until the async lookup completes; GetResult rethrows the task's own
    /// exception rather than wrapping it.
    /// </summary>
    public IEnumerable<IDataSupplier> GetAllDataSuppliers(IVirtualDataSupplier virtualDataSupplier, CancellationToken cancellationToken)
        => GetAllDataSuppliersAsync(virtualDataSupplier, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();

    public Task<IEnumerable<IDataSupplier>> GetAllDataSuppliersAsync(IVirtualDataSupplier virtualDataSupplier, CancellationToken cancellationToken)
        => GetDataSuppliersForSelectedCompaniesAsync(virtualDataSupplier, new AllCompanies(), cancellationToken);

    public IEnumerable<IDataSupplier> GetDataSuppliersForSelectedCompanies(IVirtualDataSupplier virtualDataSupplier, ISelectedCompanies selectedCompanies, CancellationToken cancellationToken)
        => GetDataSuppliersForSelectedCompaniesAsync(virtualDataSupplier, selectedCompanies, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();

    public async Task<IEnumerable<IDataSupplier>> GetDataSuppliersForSelectedCompaniesAsync(IVirtualDataSupplier virtualDataSupplier,
        ISelectedCompanies selectedCompanies, CancellationToken cancellationToken)
    {
        var dataSourceSourceTableIds = await sourceTablesProvider.GetSourceTableIds(virtualDataSupplier.DataSource, virtualDataSupplier.TableId, selectedCompanies, cancellationToken).ConfigureAwait(false);
        // Select is deferred, so every enumeration of the result builds new DataSupplier objects,
        // all sharing the virtual supplier's data source and table id.
        return dataSourceSourceTableIds.Select(st => new DataSupplier(virtualDataSupplier.DataSource, st, virtualDataSupplier.TableId));
    }
}
