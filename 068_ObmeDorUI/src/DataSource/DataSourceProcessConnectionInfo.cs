using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.DataSource;
using ObmeDor.UI.DataSource.DataSourceProcess;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// The process to connect to: the latest package resolved for a connection's package id, its architecture and
/// optional gateway (built by the remote data source connection factories).
/// </summary>
public record DataSourceProcessConnectionInfo(
    DataSourcePackageName DataSource,
    ProcessorArchitecture ProcessorArchitecture,
    Maybe<DataGatewayId> DataGatewayId) : IDataSourceProcessConnectionInfo;
