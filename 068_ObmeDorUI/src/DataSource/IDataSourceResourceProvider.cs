/*
 * Declares a read-only property exposing a DataSourceResource to its consumers.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceResourceProvider
{
    DataSourceResource DataSourceResource { get; }
}
