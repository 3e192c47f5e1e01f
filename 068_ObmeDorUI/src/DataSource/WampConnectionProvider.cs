/*
 * Picks between pooled and direct WAMP connections for a data source process, and is registered as
 * a single Autofac instance for IWampConnectionProvider.
 */
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using Pelvazo.Web.Core.WebFarm;

namespace ObmeDor.UI.DataSource
{
    [SingleInstance(As = new[] { typeof(IWampConnectionProvider) })]
    public class WampConnectionProvider : IWampConnectionProvider
    {
        private readonly IWampConnectionFactory connectionFactory;
        private readonly IPoolingWampConnectionFactory poolingConnectionFactory;

        public WampConnectionProvider(IWampConnectionFactory connectionFactory, IPoolingWampConnectionFactory poolingConnectionFactory)
        {
            this.connectionFactory = connectionFactory;
            this.poolingConnectionFactory = poolingConnectionFactory;
        }

        public Task<IWampConnection> GetConnection(IDataSourceProcessConnectionInfo processConnectionInfo, CultureInfo dataSourceProcessUICulture, CancellationToken cancellationToken)
        {
            // Pooling is the default; only when the DisableDataSourceProcessPooling switch is
            // enabled does a call go to the plain factory. The switch is read on every call, so
            // changing it affects only later connection requests.
            if (ModellerSwitch.DisableDataSourceProcessPooling.Enabled is false)
            {
                return poolingConnectionFactory.GetConnection(processConnectionInfo, dataSourceProcessUICulture, cancellationToken);
            }
            return connectionFactory.GetConnection(processConnectionInfo, dataSourceProcessUICulture, cancellationToken);
        }
    }
}
