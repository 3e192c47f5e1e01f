using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Cultures;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// The one <see cref="IRemoteDataSourceConnectionFactory"/>: opens connections in the content culture, over a
/// reconnecting channel (<see cref="RemoteDataSourceConnectionFactory"/>) when reconnecting WAMP channels are
/// switched on, else over the connection's own channel (<see cref="LegacyRemoteDataSourceConnectionFactory"/>).
/// Both concrete factories are injected by their own types (as <c>SwitchingDataSourceProcessCreator</c> does).
/// </summary>
[SingleInstance(As = new[] { typeof(IRemoteDataSourceConnectionFactory) })]
public sealed class SwitchingRemoteDataSourceConnectionFactory : IRemoteDataSourceConnectionFactory
{
    private readonly RemoteDataSourceConnectionFactory reconnectingFactory;
    private readonly LegacyRemoteDataSourceConnectionFactory legacyFactory;
    private readonly ICultureProvider cultureProvider;

    public SwitchingRemoteDataSourceConnectionFactory(RemoteDataSourceConnectionFactory reconnectingFactory,
        LegacyRemoteDataSourceConnectionFactory legacyFactory,
        ICultureProvider cultureProvider)
    {
        this.reconnectingFactory = reconnectingFactory;
        this.legacyFactory = legacyFactory;
        this.cultureProvider = cultureProvider;
    }

    public Task<IRemoteDataSourceConnection> GetConnection(IDataSourceProxyConnectionInfo connectionInfo, ILogger logger, CancellationToken cancellationToken)
    {
        return ModellerSwitch.EnableReconnectingWampChannels.Enabled
            ? reconnectingFactory.GetConnection(connectionInfo, cultureProvider, logger, cancellationToken)
            : legacyFactory.GetConnection(connectionInfo, cultureProvider, logger, cancellationToken);
    }
}
