/*
 * Chooses WAMP procedure URIs for callee proxy methods: a method with a
 * CapabilityProcedureAttribute is called at the attribute's Procedure, and any other method at the
 * URI the default CalleeProxyInterceptor gives. Call options always come from that default
 * interceptor, and the class is registered as the single ICalleeProxyInterceptor instance.
 */
using Autofac.AttributeExtensions;
using System.Reflection;
using WampSharp.V2;
using WampSharp.V2.Core.Contracts;
using Pelvazo.DataSource.Api.CustomCapability;

namespace ObmeDor.UI.DataSource.Proxy;

[SingleInstance(As = new[] { typeof(ICalleeProxyInterceptor) })]
public class CapabilityProxyInterceptor : ICalleeProxyInterceptor
{
    private readonly CalleeProxyInterceptor _innerInterceptor = new();

    public CallOptions GetCallOptions(MethodInfo method)
    {
        return _innerInterceptor.GetCallOptions(method);
    }

    public string GetProcedureUri(MethodInfo method)
    {
        var capabilityProcedureAttribute = method.GetCustomAttribute<CapabilityProcedureAttribute>();
        return capabilityProcedureAttribute != null ? capabilityProcedureAttribute.Procedure : _innerInterceptor.GetProcedureUri(method);
    }
}
