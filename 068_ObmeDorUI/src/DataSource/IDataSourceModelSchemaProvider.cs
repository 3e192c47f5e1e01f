/*
 * Declares a synchronous lookup of TableAndColumns entries for a data source resource.
 */
using ObmeDor.Core.Source;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceModelSchemaProvider
{
    TableAndColumns[] GetTablesAndColumns(IDataSourceResource dataSourceResource);
}
