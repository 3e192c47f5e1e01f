/*
 * Lists the tables of a data source, found by id, that an injected filter lets through, each
 * wrapped in a captioned view model. The data source is looked up and wrapped in a proxy. An
 * invalid proxy gives an empty list; otherwise the proxy is resolved and its tables are filtered.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.Loader;
namespace ObmeDor.UI.Models;

public class DataSourceTablesProvider
{
    private readonly IDataSourceTablesViewModelFilter filter;
    private readonly IDataSourceFinder dataSourceFinder;
    private readonly IDataSourceReferenceFactory dataSourceReferenceFactory;

    public DataSourceTablesProvider(
        IDataSourceTablesViewModelFilter dataSourceTablesViewModelFilter,
        IDataSourceFinder dataSourceFinder,
        IDataSourceReferenceFactory dataSourceReferenceFactory)
    {
        this.filter = dataSourceTablesViewModelFilter;
        this.dataSourceFinder = dataSourceFinder;
        this.dataSourceReferenceFactory = dataSourceReferenceFactory;
    }

    public IEnumerable<CaptionedSourceTableReferenceViewModel> TablesInDataSource(DomainObjectId dataSourceId)
    {
        var source = dataSourceReferenceFactory.CreateDataSourceProxy(dataSourceFinder.FindDataSourceById(dataSourceId));

        if (!source.IsValid)
            return Enumerable.Empty<CaptionedSourceTableReferenceViewModel>();

        // Filtering and wrapping are deferred, so the filter runs only when the caller enumerates
        // the result.
        return TablesForLoader(source.Resolve()).Select(t => new CaptionedSourceTableReferenceViewModel(t));
    }

    private IEnumerable<ISourceTable> TablesForLoader(IConfiguredDataSource dataSource)
        => dataSource.SourceTables.Tables.Where(filter.ShouldIncludeTable);
}
