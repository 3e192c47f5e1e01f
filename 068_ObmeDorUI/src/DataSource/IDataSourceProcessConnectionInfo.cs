/*
 * Describes where a data source process runs: its package name, its processor architecture, and a
 * data gateway id wrapped in Maybe, so that id can be absent.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.DataSource;
using ObmeDor.UI.DataSource.DataSourceProcess;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceProcessConnectionInfo
{
    DataSourcePackageName DataSource { get; }
    ProcessorArchitecture ProcessorArchitecture { get; }
    Maybe<DataGatewayId> DataGatewayId { get; }
}
