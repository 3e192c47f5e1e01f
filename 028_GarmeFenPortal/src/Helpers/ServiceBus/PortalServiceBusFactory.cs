/*
 * Builds the two kinds of service bus the portal can run on: an in-process loopback bus, and a
 * WAMP bus that routes through a router URI with an authentication token. Both use the injected
 * scheduler for handling and sending and subscribe the handlers found in the global container.
 * Both also log through a nested adapter that forwards the bus library's logging calls to Serilog.
 * The WAMP bus is also configured with BufferUpTo(1000) and reconnects with a five-second retry
 * delay. Its construction failures are logged and rethrown.
 */
using System;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.DependencyInjection;
using Pelvazo.Primitives;
using Pelvazo.ServiceBus.Api;
using Pelvazo.ServiceBus.Loopback;
using Pelvazo.ServiceBus.Wamp;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using GarmeFen.Core;
using Pelvazo.ServiceBus.Logging;
using Pelvazo.Text;
using Pelvazo.Web.Core.WebFarm;
using GarmeFen.Portal.Client.Controller.Helpers;
using ILogger = Pelvazo.ServiceBus.Logging.ILogger;

namespace GarmeFen.Portal.Helpers.ServiceBus
{
    /// <summary>
    /// Registered as one shared instance exposed only as IPortalServiceBusFactory.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPortalServiceBusFactory) })]
    public class PortalServiceBusFactory : IPortalServiceBusFactory
    {
        private readonly Serilog.ILogger _logger;
        private readonly System.Reactive.Concurrency.IScheduler _scheduler;
        private readonly IDelayer _delayer;

        public PortalServiceBusFactory(Serilog.ILogger logger, AppDomainAppId localAppId,
            System.Reactive.Concurrency.IScheduler scheduler, IDelayer delayer)
        {
            _logger = logger;
            _scheduler = scheduler;
            _delayer = delayer;
            RequestHelper.InstanceIdFromUrl((string)(TypedString)localAppId);

        }

        public IServiceBus CreateLoopbackBus()
        {
            _logger.Information("Creating loopback service bus");
            // The loopback bus uses the Rethrow strategy for handler exceptions and subscribes
            // everything from the global container at build time.
            var busBuilder = new LoopbackBusBuilder().HandleOn(_scheduler)
                .SendOn(_scheduler)
                .WithLogging(new ServiceBusLogger(_logger), ExceptionHandlingStrategy.Rethrow)
                .SubscribeAll(GlobalScope.GlobalContainer);
            return busBuilder.CreateBus();
        }

        public IServiceBus CreateWampBus(string uri, Guid routerAuthenticationToken)
        {
            // This token check runs before the try block, so an empty token throws without being
            // logged by the catch below. An empty URI is checked inside the try, so it is logged
            // and then rethrown.
            if (routerAuthenticationToken == default(Guid))
            {
                throw new InvalidWebFarmConfigurationException("Cannot create Wamp Bus. RouterAuthenticationToken is empty.");
            }

            // The enriched logger goes to both LogTo and ServiceBusLogger, so every message from
            // this bus carries a RouterUrl property.
            var logger = _logger.ForContext("RouterUrl", uri);
            logger.Information("Creating wamp service bus");
            try
            {
                if (uri.IsNullOrEmpty())
                {
                    throw new InvalidWebFarmConfigurationException("Cannot create Wamp Bus. Router URI is empty, please check the External URL is set correctly.");
                }

                // The token is sent in its string form. The reconnect delay goes through the
                // injected IDelayer rather than a direct timer.
                var bus = new WampBusBuilder().BufferUpTo(1000)
                    .RouteThrough(uri, "servicebus", routerAuthenticationToken.ToString())
                    .HandleOn(_scheduler)
                    .SendOn(_scheduler)
                    .LogTo(logger)
                    .SubscribeAll(GlobalScope.GlobalContainer)
                    .ReconnectWith(Configure.Retry.Delay(TimeSpan.FromSeconds(5), _delayer))
                    .WithLogging(new ServiceBusLogger(logger), ExceptionHandlingStrategy.Rethrow)
                    .CreateBus();

                return bus;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to create wamp service bus");
                // A bare throw keeps the original exception and stack trace for the caller.
                throw;
            }
        }

        // Adapts the bus library's ILogger interface to Serilog. Each level method forwards the
        // template and values unchanged, with or without an exception.
        private class ServiceBusLogger : ILogger
        {
            private Serilog.ILogger _pelvazoLogger;

            public ServiceBusLogger(Serilog.ILogger pelvazoLogger)
            {
                _pelvazoLogger = pelvazoLogger;
            }

            /// <summary>
            /// Returns a new adapter around the enriched Serilog logger, so context added by the
            /// bus library stays on later calls made through the returned logger.
            /// </summary>
            public ILogger ForContext(string propertyName, object value, bool destructureObjects = false)
            {
                return new ServiceBusLogger(_pelvazoLogger.ForContext(propertyName, value, destructureObjects));
            }

            public void Verbose(string messageTemplate, params object[] propertyValues)
            {
                _pelvazoLogger.Verbose(messageTemplate, propertyValues);
            }

            public void Verbose(Exception exception, string messageTemplate, params object[] propertyValues)
            {
                _pelvazoLogger.Verbose(exception, messageTemplate, propertyValues);
            }

            public void Debug(string messageTemplate, params object[] propertyValues)
            {
                _pelvazoLogger.Debug(messageTemplate, propertyValues);
            }

            public void Debug(Exception exception, string messageTemplate, params object[] propertyValues)
            {
                _pelvazoLogger.Debug(exception, messageTemplate, propertyValues);
            }

            public void Information(string messageTemplate, params object[] propertyValues)
            {
                _pelvazoLogger.Information(messageTemplate, propertyValues);
            }

            public void Information(Exception exception, string messageTemplate, params object[] propertyValues)
            {
                _pelvazoLogger.Information(exception, messageTemplate, propertyValues);
            }

            public void Warning(string messageTemplate, params object[] propertyValues)
            {
                _pelvazoLogger.Warning(messageTemplate, propertyValues);
            }

            public void Warning(Exception exception, string messageTemplate, params object[] propertyValues)
            {
                _pelvazoLogger.Warning(exception, messageTemplate, propertyValues);
            }

            public void Error(string messageTemplate, params object[] propertyValues)
            {
                _pelvazoLogger.Error(messageTemplate, propertyValues);
            }

            public void Error(Exception exception, string messageTemplate, params object[] propertyValues)
            {
                _pelvazoLogger.Error(exception, messageTemplate, propertyValues);
            }

            public void Fatal(string messageTemplate, params object[] propertyValues)
            {
                _pelvazoLogger.Fatal(messageTemplate, propertyValues);
            }

            public void Fatal(Exception exception, string messageTemplate, params object[] propertyValues)
            {
                _pelvazoLogger.Fatal(exception, messageTemplate, propertyValues);
            }
        }
    }
}
