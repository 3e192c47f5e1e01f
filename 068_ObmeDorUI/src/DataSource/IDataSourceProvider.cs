/*
 * Declares a read-only property exposing an IConfiguredDataSource.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceProvider
{
    IConfiguredDataSource DataSource { get; }
}
