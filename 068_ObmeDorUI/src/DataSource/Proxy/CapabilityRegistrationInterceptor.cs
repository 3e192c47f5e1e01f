/*
 * Registration-side match for capability methods. A method is registered as a callee procedure if
 * it carries CapabilityProcedureAttribute or the wrapped interceptor accepts it, and its URI is
 * the attribute's Procedure when present. Register options always come from the wrapped
 * interceptor.
 */
using System.Reflection;
using WampSharp.V2;
using WampSharp.V2.Core.Contracts;
using Pelvazo.DataSource.Api.CustomCapability;

namespace ObmeDor.UI.DataSource.Proxy;

public class CapabilityRegistrationInterceptor : ICalleeRegistrationInterceptor
{
    private CalleeRegistrationInterceptor innerInterceptor;

    public CapabilityRegistrationInterceptor(CalleeRegistrationInterceptor innerInterceptor)
    {
        this.innerInterceptor = innerInterceptor;
    }

    public bool IsCalleeProcedure(MethodInfo method)
    {
        return method.IsDefined(typeof(CapabilityProcedureAttribute)) || innerInterceptor.IsCalleeProcedure(method);
    }

    public RegisterOptions GetRegisterOptions(MethodInfo method)
    {
        return innerInterceptor.GetRegisterOptions(method);
    }

    public string GetProcedureUri(MethodInfo method)
    {
        // The null-coalescing fallback also applies when the attribute is present but its
        // Procedure is null, in which case the wrapped interceptor names the URI.
        return method.GetCustomAttribute<CapabilityProcedureAttribute>()?.Procedure ?? innerInterceptor.GetProcedureUri(method);
    }
}
