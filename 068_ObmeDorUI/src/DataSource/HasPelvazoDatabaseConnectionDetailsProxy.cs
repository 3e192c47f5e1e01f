using Autofac.AttributeExtensions;
using Pelvazo.DataSource.PelvazoDataSource.Api;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// Served to every data source process (registered on its channel with the other proxies): answers its request
/// for the Pelvazo database's read-only connection settings.
/// </summary>
[SingleInstance(As = new[] { typeof(IHasPelvazoDatabaseConnectionDetailsProxy) })]
public class HasPelvazoDatabaseConnectionDetailsProxy : IHasPelvazoDatabaseConnectionDetailsProxy
{
    private readonly IPelvazoDatabaseConnectionDetailsProvider connectionDetailsProvider;

    public HasPelvazoDatabaseConnectionDetailsProxy(IPelvazoDatabaseConnectionDetailsProvider connectionDetailsProvider)
    {
        this.connectionDetailsProvider = connectionDetailsProvider;
    }

    public Task<PelvazoDatabaseConnectionSettings> GetReadOnlyConnectionSettings(CancellationToken cancellationToken)
    {
        return connectionDetailsProvider.GetReadOnlyConnectionSettings();
    }
}
