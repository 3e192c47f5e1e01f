/*
 * Wraps a multi-token OAuth store proxy so that every call runs inside the handler's
 * SerializeExceptions. Each method first yields, so the inner proxy is only touched after the
 * caller has its Task.
 */
namespace ObmeDor.UI.DataSource.Proxy;

using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using Pelvazo.Wamp;

public class ExceptionHandlingMultipleOAuthAccessTokenStoreProxy : IOAuthMultipleAccessTokenStoreProxy
{
    private readonly IOAuthMultipleAccessTokenStoreProxy proxy;
    private readonly ISerializingExceptionHandler serializingExceptionHandler;

    public ExceptionHandlingMultipleOAuthAccessTokenStoreProxy(
        IOAuthMultipleAccessTokenStoreProxy proxy,
        ISerializingExceptionHandler serializingExceptionHandler)
    {
        this.proxy = proxy;
        this.serializingExceptionHandler = serializingExceptionHandler;
    }

    public async Task<OAuthTokens> Get(string tokenName, CancellationToken cancellationToken)
    {
        // Task.Yield turns the rest of the method into a continuation. The caller therefore gets a
        // Task back before the inner proxy runs.
        await Task.Yield();

        return await this.serializingExceptionHandler.SerializeExceptions(
            ct => this.proxy.Get(tokenName, ct),
            cancellationToken).ConfigureAwait(false);
    }

    public async Task<string[]> GetTokenNames(CancellationToken cancellationToken)
    {
        await Task.Yield();

        // Passes the inner GetTokenNames as a method group, and the handler supplies the
        // cancellation token to it.
        return await this.serializingExceptionHandler.SerializeExceptions(this.proxy.GetTokenNames, cancellationToken).ConfigureAwait(false);
    }
}
