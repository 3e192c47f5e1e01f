/*
 * Builds the schema view model from the configured source. Hidden tables are dropped, and the
 * remaining ids form one shared lookup, so each table lists only related tables that are also
 * visible.
 */
using System.Linq;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Models.DataSource;

public class SourceTableViewModelFactory : ISourceTableViewModelFactory {
  private readonly IConfiguredDataSource _dataSource;

  public SourceTableViewModelFactory(IConfiguredDataSource dataSource) {
    _dataSource = dataSource;
  }

  public DataSourceSchemaViewModel CreateDataSourceSchemaViewModel() {
    var tables = _dataSource.SourceTables.Tables.Where(t => !t.IsHidden).ToList();
    var tablesLookup = tables.Select(t => t.TableId).ToHashSet();
    return new(
      tables.Select(table => new SourceTableViewModel(table, tablesLookup)),
      _dataSource.IsSourceSchemaFresh
    );
  }
}
