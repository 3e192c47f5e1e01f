/*
 * Wires the WAMP channel, logger and data-source host context into a dependency container so proxy
 * services can be resolved from it. The constructor stores those objects and builds one invocation
 * handler from the channel's realm proxy. Load then registers them as instances alongside the
 * proxy types, each exposed through a ProxyService registered as IProxyService.
 */
using Serilog;

using WampSharp.V2;

using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using Pelvazo.DataSource.PelvazoDataSource.Api;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.Proxy
{
	public class ProxiesModule : Module {
		private readonly ILogger _logger;
		private readonly IWampChannel _channel;
		private readonly IDataSourceHostProxyContext _hostProxyContext;

		private readonly IWampProxyInvocationHandler _invocationHandler;

		public ProxiesModule(
			ILogger logger, IWampChannel channel,
			IWampProxyInvocationHandlerFactory proxyInvocationHandlerFactory,
			IDataSourceHostProxyContext hostProxyContext
		) {
			_logger = logger;
			_channel = channel;
			_hostProxyContext = hostProxyContext;

			// Built once here, so every resolution of IWampProxyInvocationHandler returns this
			// same handler bound to the channel's realm proxy.
			_invocationHandler = proxyInvocationHandlerFactory.CreateHandler(_channel.RealmProxy, null);
		}

		protected override void Load(ContainerBuilder builder) {
			builder.RegisterInstance(_channel, true).As<IWampChannel>();

			builder.RegisterInstance(_invocationHandler, false).As<IWampProxyInvocationHandler>();

			builder.RegisterType<LoggerProxy>().As<ILoggerProxy>();

			builder.RegisterInstance(_logger, true).As<ILogger>();

			// Each ProxyService<T> in this method is registered under the same IProxyService
			// service type, eight in all, so they coexist as multiple registrations of one
			// service.
			builder.RegisterType<ProxyService<ILoggerProxy>>().As<IProxyService>();

			builder.RegisterType<ProxyService<ILogLevelSwitchProxy>>().As<IProxyService>();

			builder.RegisterType<ProxyService<IHasPelvazoDatabaseConnectionDetailsProxy>>().As<IProxyService>();
			builder.RegisterType<ProxyService<HasMyobOAuthAppProxy>>().As<IProxyService>();

			// One context object is exposed under three service types, so anything resolving
			// ICacheScope, IDataSourceOAuthTokens or the context itself shares its state.
			builder.RegisterInstance(_hostProxyContext, true).As<ICacheScope>();
			builder.RegisterInstance(_hostProxyContext, true).As<IDataSourceOAuthTokens>();
			// The cast throws InvalidCastException when Load runs if the context does not
			// implement IStoredFileProvider. StoredFile is read only once, at this point.
			builder.RegisterInstance(((IStoredFileProvider)_hostProxyContext).StoredFile, true).As<IStoredFileStreamProvider>();
			builder.RegisterInstance(_hostProxyContext, false).As<IDataSourceHostProxyContext>();

			// RegisterDecorated pairs the proxy implementation with its exception-handling type,
			// and the following ProxyService registration resolves ICacheProxy from that pairing.
			builder.RegisterDecorated<ICacheProxy>(typeof(CacheProxy), typeof(ExceptionHandlingCacheProxy))
				.As<ICacheProxy>();
			builder.RegisterType<ProxyService<ICacheProxy>>().As<IProxyService>();

			builder.RegisterDecorated<IStoredFileStreamProxy>(typeof(StoredFileStreamProxy), typeof(ExceptionHandlingStoredFileStreamProxy))
				.As<IStoredFileStreamProxy>();
			builder.RegisterType<ProxyService<IStoredFileStreamProxy>>().As<IProxyService>();

			builder.RegisterDecorated<IOAuthAccessTokenStoreProxy>(typeof(OAuthAccessTokenStoreProxy), typeof(ExceptionHandlingOAuthAccessTokenStoreProxy))
				.As<IOAuthAccessTokenStoreProxy>();
			builder.RegisterType<ProxyService<IOAuthAccessTokenStoreProxy>>().As<IProxyService>();

			builder.RegisterDecorated<IOAuthMultipleAccessTokenStoreProxy>(typeof(OAuthMultipleAccessTokenStoreProxy), typeof(ExceptionHandlingMultipleOAuthAccessTokenStoreProxy))
				.As<IOAuthMultipleAccessTokenStoreProxy>();

			builder.RegisterType<ProxyService<IOAuthMultipleAccessTokenStoreProxy>>().As<IProxyService>();
		}
	}
}
