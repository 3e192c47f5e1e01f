/*
 * Diagnostic step that checks RPC through the WAMP router. It opens a JSON channel to the
 * configured router URI on the "servicebus" realm using the router authentication token, registers
 * a local ping callee, and then calls that callee back through a proxy. Success shows that a call
 * made the round trip through the router. Any exception is logged and turned into a failed result
 * that carries the router URI and the exception message.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Newtonsoft.Json;
using Serilog;
using Serilog.Context;
using GarmeFen.Portal.Pages.Diagnostics;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.WebFarm;
using Pelvazo.Wamp;
using WampSharp.V2;
using GarmeFen.Core;

namespace GarmeFen.Portal.Controllers
{
    [SingleInstance(As = new[] {typeof (RpcCallTester)})]
    public class RpcCallTester : IRouterTestStep
    {
        private readonly ILogger _logger;
        private readonly IWebFarmConfiguration _webFarmConfiguration;
        private readonly IChannelFactory _wampChannelFactory;
        private readonly IRetryingDisposableChannelFactory _disposableChannelFactory;
        private readonly RouterAuthenticationToken _routerAuthenticationToken;

        public RpcCallTester(ILogger logger, IWebFarmConfiguration webFarmConfiguration, IChannelFactory wampChannelFactory, IRetryingDisposableChannelFactory disposableChannelFactory, RouterAuthenticationToken routerAuthenticationToken)
        {
            _logger = logger;
            _webFarmConfiguration = webFarmConfiguration;
            _wampChannelFactory = wampChannelFactory;
            _disposableChannelFactory = disposableChannelFactory;
            _routerAuthenticationToken = routerAuthenticationToken;
        }

        public string Name => DiagnosticText.Label_RouterRPCCallTest;

        public string EventType => nameof(RpcCallTester);

        public async Task<RouterTestStepResult> Run(CancellationToken cancellationToken)
        {
            // Adds RouterUri to every log event written inside this block, including the warning
            // in the catch.
            using (LogContext.PushProperty("RouterUri", _webFarmConfiguration.RouterUri))
            {
                try
                {
                    _logger.Debug("Opening Wamp channel");
                    // The lambda is handed to the retrying factory, which decides when to invoke
                    // it; the factory also receives TimeSpan.FromSeconds(5) and the caller's
                    // cancellation token.
                    var channel =
                        await
                            _disposableChannelFactory.OpenChannel(
                                () =>
                                    _wampChannelFactory.CreateJsonChannel(_webFarmConfiguration.RouterUri,
                                        "servicebus", _routerAuthenticationToken.Value.ToString(),
                                        JsonSerializer.CreateDefault()), TimeSpan.FromSeconds(5), cancellationToken);

                    // The channel is disposed asynchronously when the block is left, including
                    // through the return inside it.
                    await using (channel)
                    {
                        _logger.Debug("Wamp channel to router is opened successfully");

                        var serviceBehaiour =
                            await channel.RealmProxy.Services.RegisterCallee(new DiagnositicsPingProxy());
                        // The inner registration is disposed before the channel, so the ping runs
                        // while both are alive.
                        await using (serviceBehaiour)
                        {
                            await channel.RealmProxy.Services.GetCalleeProxy<IDiagnositicsPingProxy>().Ping();
                            return new RouterTestStepResult(true, DiagnosticText.RouterRPCCallTestSuccessful);
                        }
                    }
                }
                catch (Exception ex)
                {
                    _logger.Warning(ex, "Error attempting RPC IDiagnosticsPintProxy.Ping");
                    return new RouterTestStepResult(false,
                        string.Format(DiagnosticText.RouterRPCCallTestError, _webFarmConfiguration.RouterUri,
                            ex.Message));
                }
            }
        }
    }

    public class DiagnositicsPingProxy : IDiagnositicsPingProxy
    {
        /// <summary>
        /// Completes at once, because the test only needs the call to arrive and uses no return
        /// value.
        /// </summary>
        public Task Ping() => Task.CompletedTask;
    }
}
