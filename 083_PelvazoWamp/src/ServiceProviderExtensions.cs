/*
 * Adds overloads that take a string id, wrap it in an interceptor, and forward to the WampSharp
 * service provider's matching method.
 */
#nullable disable warnings
using System;
using System.Threading.Tasks;
using WampSharp.V2;
using WampSharp.V2.Rpc;

namespace Pelvazo.Wamp;

public static class ServiceProviderExtensions
{
    /// <summary>
    /// Builds the callee proxy through an IdProxyInterceptor made from the id.
    /// </summary>
    public static T GetCalleeProxy<T>(this IWampRealmServiceProvider services, string id)
        where T : class =>
        services.GetCalleeProxy<T>(new IdProxyInterceptor(id));

    /// <summary>
    /// Registers dataSource through an IdRegistrationInterceptor made from the id.
    /// </summary>
    public static Task<IAsyncDisposable> RegisterCallee(this IWampRealmServiceProvider services, object dataSource, string id)
        => services.RegisterCallee(dataSource, new IdRegistrationInterceptor(id));
}
