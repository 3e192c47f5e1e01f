/*
 * Calls methods on WAMP callee proxies with retries. Get and Run both go through Handle, which
 * runs each attempt under a retry strategy. An attempt yields, resolves a proxy of the requested
 * type from the locator with the interceptor, and runs the call inside the deserializing exception
 * handler. Unregistered procedures are retried every five seconds, and broken sessions are retried
 * with growing delays while the reconnect switch is on; any other error is rethrown.
 */
namespace ObmeDor.UI.DataSource.Proxy;

using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.Logging;
using Pelvazo.Logging;
using Pelvazo.Threading.Tasks;
using Pelvazo.Utilities;
using Pelvazo.Wamp;
using WampSharp.V2;
using WampSharp.V2.Client;
using WampSharp.V2.Core.Contracts;

public class WampProxyInvocationHandler : IWampProxyInvocationHandler
{
    private readonly IWampProxyServiceLocator proxyServiceLocator;
    private readonly ICalleeProxyInterceptor proxyInterceptor;
    private readonly IDeserializingExceptionHandler proxyExceptionHandler;
    private readonly IDelayer delayer;

    public WampProxyInvocationHandler(
        IWampProxyServiceLocator proxyServices,
        ICalleeProxyInterceptor calleeProxyInterceptor,
        IDeserializingExceptionHandler deserializingExceptionHandler,
        IDelayer delayer)
    {
        this.proxyServiceLocator = proxyServices;
        this.proxyInterceptor = calleeProxyInterceptor;
        this.proxyExceptionHandler = deserializingExceptionHandler;
        this.delayer = delayer;
    }

    public async Task<TResult> Get<TProxy, TResult>(Func<TProxy, CancellationToken, Task<TResult>> proxyCall, ILogger logger, CancellationToken cancellationToken)
        where TProxy : class
    {
        return await this.Handle(proxyCall, logger, cancellationToken).ConfigureAwait(false);
    }

    public async Task Run<TProxy>(Func<TProxy, CancellationToken, Task> proxyCall, ILogger logger, CancellationToken cancellationToken)
        where TProxy : class
    {
        // Run wraps a void call so that it returns a dummy 0, which lets it share Handle and its
        // retry rules with Get.
        await this.Handle<TProxy, int>(async (p, ct) =>
        {
            await proxyCall(p, ct).ConfigureAwait(false);
            return 0;
        }, logger, cancellationToken).ConfigureAwait(false);
    }

    private async Task<TResult> Handle<TProxy, TResult>(Func<TProxy,CancellationToken,Task<TResult>> proxyCall, ILogger logger, CancellationToken cancellationToken)
        where TProxy : class
    {
        try
        {
            return await Configure.Run(WampRetryStrategy(logger, cancellationToken), ct =>
            {
                return this.proxyExceptionHandler.HandleWampCall(async ct2 =>
                {
                    // The proxy is resolved again on every attempt rather than once, and the yield
                    // makes each attempt start asynchronously.
                    await Task.Yield();
                    var proxy = this.proxyServiceLocator.GetProxy<TProxy>(this.proxyInterceptor);
                    return await proxyCall(proxy, ct2).ConfigureAwait(false);
                }, ct);
            }).ConfigureAwait(false);
        }
        catch (AggregateException aggEx)
        {
            // if there are multiple innerExceptions we probably don't care as they are all reconnectable exceptions.
            // We just need the one that stopped us retrying.
            var lastException = aggEx.InnerExceptions.LastOrDefault(IsReconnectableException);
            // If no inner exception is reconnectable, the AggregateException itself is rethrown
            // unchanged.
            if (lastException != null)
            {
                // ExceptionDispatchInfo rethrows the inner exception with its original stack trace
                // instead of the aggregate wrapper.
                ExceptionDispatchInfo.Capture(lastException).Throw();
            }

            throw;
        }
    }

    private IRetryStrategy WampRetryStrategy(ILogger logger, CancellationToken cancellationToken)
    {
        // The first matching rule wins, so a no-such-procedure error is retried even when
        // reconnecting is switched off. With the switch off, connection errors fall through to
        // ElseThrow.
        return Configure
            // Repeatedly try "no_such_procedure" - because the procedure could just be being registered at the same time
            .Retry.CancelOn(cancellationToken).LogTo(logger).When(IsRetryableWampNoSuchProcedureException, retry => retry
                .Delay(TimeSpan.FromSeconds(5), this.delayer)
                .GiveUpAndThrowLastAfter(10))
            // Attempt a few times to reconnect if the connection is closed or we are not attached
            .ElseWhen(
                ex => IsReconnectableException(ex) && ModellerSwitch.EnableReconnectingWampChannels.Enabled,
                retry => retry
                    // increasing delay every time we reconnect (100ms + 200ms + 400ms + 800ms + 1600ms + 3.2s + 6.4s + 12.8s + 25.6s + 30s(max))
                    .DelayExponentially(TimeSpan.FromMilliseconds(100), 2D, this.delayer)
                    .UpTo(TimeSpan.FromSeconds(30), this.delayer)
                    // keep trying to reconnect for 10 mins
                    .GiveUpAfter(TimeSpan.FromMinutes(10), this.delayer))
            .ElseThrow();
    }

    private static bool IsRetryableWampNoSuchProcedureException(Exception ex)
    {
        // Three router error URIs count as a procedure that is not available yet. They are matched
        // by exact string, and only on VerboseWampException.
        return ex is VerboseWampException wampException
            && (wampException.ErrorUri == "wamp.error.no_such_procedure"
                || wampException.ErrorUri == "wamp.error.callee_unregistered"
                || wampException.ErrorUri == "wamp.error.no_such_registration");
    }

    private static bool IsReconnectableException(Exception ex)
    {
        // Used both to choose the reconnect rule and, in Handle, to pick which inner exception to
        // unwrap.
        return ex is WampConnectionBrokenException || ex is WampSessionNotEstablishedException;
    }
}
