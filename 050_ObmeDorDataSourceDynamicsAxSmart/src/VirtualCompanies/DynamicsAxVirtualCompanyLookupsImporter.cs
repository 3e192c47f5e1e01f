/*
 * Fetches the virtual-company lookups that the data source defines for the pipeline's primary
 * source table. It passes each one to the source lookup importer along with the pipeline's
 * selected column ids. Lookups are handled one at a time, each awaited before the next starts, and
 * the same cancellation token flows through every call.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies.SourceLookups;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies;

public class DynamicsAxVirtualCompanyLookupsImporter
{
    private IDynamicsAxVirtualCompanyLookups _virtualCompanyLookups;
    private ISourceLookupImporter _sourceLookupImporter;

    public DynamicsAxVirtualCompanyLookupsImporter(
        IDynamicsAxVirtualCompanyLookups virtualCompanyLookups,
        ISourceLookupImporter sourceLookupImporter)
    {
        _virtualCompanyLookups = virtualCompanyLookups;
        _sourceLookupImporter = sourceLookupImporter;
    }

    public async Task ImportVirtualCompanyLookups(
        IPipeline<IFromDataSourceTableLoader> pipeline,
        IConfiguredDataSource dataSource,
        CancellationToken cancellationToken)
    {
        var virtualCompanyLookups = await _virtualCompanyLookups.GetVirtualCompanyLookups(
            dataSource,
            pipeline.Loader.PrimarySourceTable,
            cancellationToken).ConfigureAwait(false);

        // The column selection is read again on each pass rather than captured once before the
        // loop.
        foreach (var sourceLookup in virtualCompanyLookups)
        {
            await _sourceLookupImporter.ImportIfRelatedToColumns(
                pipeline,
                pipeline.Loader.ColumnSelection.ColumnIds,
                sourceLookup,
                cancellationToken).ConfigureAwait(false);
        }
    }
}
