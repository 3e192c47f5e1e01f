/*
 * Runs a proxy call that returns no value by adapting it to the value-returning InvokeProxy
 * overload, so the timeout, logging and cancellation handling come from that overload.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace ObmeDor.UI.DataSource
{
    public static class RemoteDataSourceConnectionExtensions
    {
        public static async Task InvokeProxy<TProxy>(this IRemoteDataSourceConnection ds, Func<TProxy, CancellationToken, Task> proxyFunc,
            TimeSpan proxyTimeout,
            ILogger logger, CancellationToken cancellationToken)
            where TProxy : class
        {
            await ds.InvokeProxy<TProxy, int>(async (proxy, ct) =>
            {
                await proxyFunc(proxy, ct).ConfigureAwait(false);
                // A placeholder result of 0 meets the generic overload's result type, and the
                // caller never sees it.
                return 0;
            }, proxyTimeout, logger, cancellationToken).ConfigureAwait(false);
        }
    }
}
