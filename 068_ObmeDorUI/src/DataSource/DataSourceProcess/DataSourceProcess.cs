/*
 * Describes a data source process by its own version and by the data source API and host API
 * versions. All three are fixed at construction. It also holds static retry figures: a host-start
 * retry count of 4 and 30-second delays for local and remote processes. DataGatewayRetryingClient
 * reads RemoteProcessRetryDelay.
 */
namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    using System;
    using ObmeDor.Core.Source;
    using ObmeDor.Core.Exceptions;
    using ObmeDor.UI.NuGet;
    using Pelvazo.Logging;
    using Pelvazo.Utilities;

    public class DataSourceProcess : IDataSourceProcess
    {
        public const int HostProcessFailedToStartRetryCount = 4;

        public static readonly TimeSpan LocalProcessRetryDelay = TimeSpan.FromSeconds(30);
        public static readonly TimeSpan RemoteProcessRetryDelay = TimeSpan.FromSeconds(30);

        public DataSourceProcess(global::NuGet.SemanticVersion version, global::NuGet.SemanticVersion dataSourceApiVersion, global::NuGet.SemanticVersion dataSourceHostApiVersion)
        {
            Version = version;
            DataSourceApiVersion = dataSourceApiVersion;
            DataSourceHostApiVersion = dataSourceHostApiVersion;
        }

        public global::NuGet.SemanticVersion Version { get; }

        public global::NuGet.SemanticVersion DataSourceApiVersion { get; }

        public global::NuGet.SemanticVersion DataSourceHostApiVersion { get; }
    }
}
