/*
 * Extends the host proxy context with a connection id, the data source package id and the
 * processor architecture.
 */
using System;
using ObmeDor.DataSource;

namespace ObmeDor.Core.Source;

public interface IDataSourceProxyConnectionInfo : IDataSourceHostProxyContext
{
    Guid ConnectionId { get; }
    DataSourcePackageId PackageId { get; }
    ProcessorArchitecture ProcessorArchitecture { get; }
}
