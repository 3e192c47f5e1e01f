/*
 * Supplies the router diagnostic steps and implements the first one, which checks that a WAMP
 * channel to the configured router can be opened. The provider holds three step objects and yields
 * them in a fixed order: connection, RPC call, then service bus message. The connection step
 * reports problems as a RouterTestStepResult rather than throwing. A missing router URI, or any
 * exception while opening, becomes a failed result with formatted diagnostic text. A channel that
 * opens within the timeout goes through Dispose.UsingAsync, whose callback builds the success
 * result.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.Settings;
using GarmeFen.Portal.Helpers.ServiceBus;
using GarmeFen.Portal.Pages.Diagnostics;
using Pelvazo.Threading;
using Pelvazo.Wamp;
using Pelvazo.Web.Core.WebFarm;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// Outcome of one step: whether it passed, plus a message for display. Failures carry formatted
    /// error text instead of an exception.
    /// </summary>
    public class RouterTestStepResult
    {
        public bool WasSuccessful;
        public string Message;

        public RouterTestStepResult(bool wasSuccessful, string message)
        {
            WasSuccessful = wasSuccessful;
            Message = message;
        }
    }

    /// <summary>
    /// Registered as a single instance under the interface, so every consumer shares one provider
    /// and its three step references.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IRouterTestStepsProvider) })]
    public class RouterTestStepsProvider : IRouterTestStepsProvider
    {
        private readonly RouterConnectionTester _routerConnectionTester;
        private readonly RpcCallTester _rpcCallTester;
        private readonly ServiceBusMessageTester _serviceBusMessageTester;

        public RouterTestStepsProvider(
            RouterConnectionTester routerConnectionTester,
            RpcCallTester rpcCallTester,
            ServiceBusMessageTester serviceBusMessageTester)
        {
            _routerConnectionTester = routerConnectionTester;
            _rpcCallTester = rpcCallTester;
            _serviceBusMessageTester = serviceBusMessageTester;
        }

        // An iterator, so the steps are produced afresh on each enumeration. The yield statements
        // fix the order: connection, then RPC call, then service bus message.
        public IEnumerable<IRouterTestStep> Steps
        {
            get
            {
                yield return _routerConnectionTester;
                yield return _rpcCallTester;
                yield return _serviceBusMessageTester;
            }
        }
    }

    /// <summary>
    /// Registered under its own concrete type so that the provider's constructor can receive it
    /// directly.
    /// </summary>
    [SingleInstance(As = new[] { typeof(RouterConnectionTester) })]
    public class RouterConnectionTester : IRouterTestStep
    {
        private readonly ILogger _logger;
        private readonly IWebFarmConfiguration _webFarmConfiguration;
        private readonly IChannelFactory _channelFactory;
        private readonly IRetryingDisposableChannelFactory _disposableChannelFactory;
        private readonly UncachedRouterAuthenticationToken _routerAuthenticationToken;

        public RouterConnectionTester(
            ILogger logger,
            IWebFarmConfiguration webFarmConfiguration,
            IChannelFactory channelFactory,
            IRetryingDisposableChannelFactory disposableChannelFactory,
            UncachedRouterAuthenticationToken routerAuthenticationToken)
        {
            _logger = logger;
            _webFarmConfiguration = webFarmConfiguration;
            _channelFactory = channelFactory;
            _disposableChannelFactory = disposableChannelFactory;
            _routerAuthenticationToken = routerAuthenticationToken;
        }

        public string Name => DiagnosticText.Label_RouterConnectionTest;

        // Fixed, non-localized identifier for this step, separate from the localized Name used for
        // display.
        public string EventType => "RouterConnectionTester";

        public async System.Threading.Tasks.Task<RouterTestStepResult> Run(System.Threading.CancellationToken cancellationToken)
        {
            // With no router URI there is nothing to connect to, so the step fails at once. The
            // message is formatted with the labels of the external URL and external router URL
            // settings.
            if (!_webFarmConfiguration.HasRouterUri)
            {
                _logger.Warning("Cannot resolve Message Bus Uri");
                return
                    new RouterTestStepResult(
                        false,
                        string.Format(DiagnosticText.RouterTestErrorUnknownRouterUri,
                                      CoreSettingsText.pExternalUrl,
                                      CoreSettingsText.pExternalRouterUrl));
            }

            // Attaches the router URI as a log context property to the Debug and Warning entries
            // below. Disposing the returned object at the end of the using removes the property
            // again.
            using (Serilog.Context.LogContext.PushProperty("RouterUri", _webFarmConfiguration.RouterUri))
            {
                try
                {
                    _logger.Debug("Opening Wamp channel");
                    // The factory lambda builds a JSON channel to the router URI with the
                    // "servicebus" name, the current router token and a default serializer.
                    // OpenChannel gets a 5-second timeout and the caller's cancellation token. The
                    // success callback runs only if opening completes.
                    return await Dispose.UsingAsync(
                               await _disposableChannelFactory.OpenChannel(
                                   () => _channelFactory.CreateJsonChannel(
                                       _webFarmConfiguration.RouterUri,
                                       "servicebus",
                                       _routerAuthenticationToken.Value.ToString(),
                                       Newtonsoft.Json.JsonSerializer.CreateDefault()),
                                   System.TimeSpan.FromSeconds(5),
                                   cancellationToken),
                               _ =>
                               {
                                   _logger.Debug("Wamp channel to router is opened successfully");
                                   return new RouterTestStepResult(true, DiagnosticText.RouterConnectionTestSuccessful);
                               });
                }
                catch (System.Exception exception)
                {
                    // Every exception lands here and becomes a failed result carrying the router
                    // URI and the exception message, including an OperationCanceledException from
                    // cancellation or a timeout.
                    _logger.Warning(exception, "Error opening Wamp channel");
                    return
                        new RouterTestStepResult(
                            false,
                            string.Format(DiagnosticText.RouterTestError, _webFarmConfiguration.RouterUri, exception.Message));
                }
            }
        }
    }
}
