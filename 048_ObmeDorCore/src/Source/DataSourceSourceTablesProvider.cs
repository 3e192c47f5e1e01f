using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Source;

namespace ObmeDor.Core.Source;

/// <summary>
/// Expands a virtual table into the source tables behind it: a company data source's company
/// tables (encoded into source table ids) for the selected companies, a composite data source's
/// source tables, else the one table of the same name.
/// </summary>
public class DataSourceSourceTablesProvider : IDataSourceSourceTablesProvider
{
    private readonly IDataSourceSourceTablesReader _sourceTablesReader;
    private readonly ICompanySourceTableIdEncoder _companySourceTableIdEncoder;

    public DataSourceSourceTablesProvider(IDataSourceSourceTablesReader sourceTablesReader,
        ICompanySourceTableIdEncoder companySourceTableIdEncoder)
    {
        _sourceTablesReader = sourceTablesReader;
        _companySourceTableIdEncoder = companySourceTableIdEncoder;
    }

    public Task<IEnumerable<SourceTableId>> GetAllSourceTableIds(IConfiguredDataSource dataSource,
        VirtualTableId virtualTableId, CancellationToken cancellationToken)
        => GetSourceTableIds(dataSource, virtualTableId, new AllCompanies(), cancellationToken);

    public async Task<IEnumerable<SourceTableId>> GetSourceTableIds(IConfiguredDataSource dataSource,
        VirtualTableId virtualTableId, ISelectedCompanies companyFilter, CancellationToken cancellationToken)
    {
        // Null: not a company data source.
        var companyTables = await _sourceTablesReader
            .GetCompanyTableIds(dataSource, virtualTableId, cancellationToken).ConfigureAwait(false);
        if (companyTables != null)
        {
            return companyTables
                .Where(t => companyFilter.IsCompanySelected(t.Company))
                .Select(_companySourceTableIdEncoder.Encode)
                .ToList();
        }

        if (dataSource.Capabilities?.HasCompositeTables != true)
        {
            return new[] { virtualTableId.ToSource() };
        }

        return await _sourceTablesReader
            .GetSourceTableIds(dataSource, virtualTableId, cancellationToken).ConfigureAwait(false);
    }
}
