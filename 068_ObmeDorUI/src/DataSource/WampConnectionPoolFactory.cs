using System.Globalization;
using Autofac.AttributeExtensions;
using ObmeDor.UI.DataSource.DataSourceProcess;
using Pelvazo.Pooling;
using Pelvazo.Time;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// A pool of connections opened by the connection factory, as large as the max pool size setting allows, whose idle
/// connections go after the idle timeout setting.
/// </summary>
[SingleInstance(As = new[] { typeof(IWampConnectionPoolFactory) })]
public class WampConnectionPoolFactory : IWampConnectionPoolFactory
{
    private readonly IWampConnectionFactory connectionFactory;
    private readonly RemoteDataSourceProcessMaxPoolSizeSetting maxPoolSize;
    private readonly RemoteDataSourceProcessIdleTimeoutSetting idleTimeout;
    private readonly IClock clock;

    public WampConnectionPoolFactory(IWampConnectionFactory connectionFactory, RemoteDataSourceProcessMaxPoolSizeSetting maxPoolSize,
        RemoteDataSourceProcessIdleTimeoutSetting idleTimeout, IClock clock)
    {
        this.connectionFactory = connectionFactory;
        this.maxPoolSize = maxPoolSize;
        this.idleTimeout = idleTimeout;
        this.clock = clock;
    }

    public IAsyncResourcePool<IWampConnection> CreatePool(IDataSourceProcessConnectionInfo processConnectionInfo, CultureInfo dataSourceProcessUICulture)
    {
        return new WampConnectionPool(
            cancellationToken => connectionFactory.GetConnection(processConnectionInfo, dataSourceProcessUICulture, cancellationToken),
            maxPoolSize.Value,
            TimeSpan.FromSeconds(idleTimeout.Value),
            clock);
    }
}
