/*
 * Single-token version of the exception-handling store decorator. Get yields once, then runs the
 * inner proxy's Get inside SerializeExceptions with the caller's cancellation token.
 */
namespace ObmeDor.UI.DataSource.Proxy;

using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using Pelvazo.Wamp;

public class ExceptionHandlingOAuthAccessTokenStoreProxy : IOAuthAccessTokenStoreProxy
{
    private readonly IOAuthAccessTokenStoreProxy internalProxy;
    private readonly ISerializingExceptionHandler serializingExceptionHandler;

    public ExceptionHandlingOAuthAccessTokenStoreProxy(
        IOAuthAccessTokenStoreProxy proxy,
        ISerializingExceptionHandler serializingExceptionHandler)
    {
        this.internalProxy = proxy;
        this.serializingExceptionHandler = serializingExceptionHandler;
    }

    public async Task<OAuthTokens> Get(CancellationToken cancellationToken)
    {
        // Yielding first hands control back to the caller before the inner proxy is called, the
        // same as in the multi-token decorator.
        await Task.Yield();
        return await this.serializingExceptionHandler.SerializeExceptions(ct => this.internalProxy.Get(ct), cancellationToken).ConfigureAwait(false);
    }
}
