// Part of the WampSharp stand-in (not served here): how methods map to procedures, on the calling side
// (callee proxies) and on the registering side (callees).
using System.Reflection;
using WampSharp.V2.Core.Contracts;
using WampSharp.V2.Rpc;

namespace WampSharp.V2
{
    public interface ICalleeProxyInterceptor
    {
        CallOptions GetCallOptions(MethodInfo method);

        /// <summary>The procedure a proxy method calls.</summary>
        string GetProcedureUri(MethodInfo method);
    }

    /// <summary>Calls the procedure named by the method's <see cref="WampProcedureAttribute"/>.</summary>
    public class CalleeProxyInterceptor : ICalleeProxyInterceptor
    {
        public static readonly CalleeProxyInterceptor Default = new CalleeProxyInterceptor();

        public virtual CallOptions GetCallOptions(MethodInfo method) => new CallOptions();

        public virtual string GetProcedureUri(MethodInfo method) => method.GetCustomAttribute<WampProcedureAttribute>(true)?.Procedure;
    }

    public interface ICalleeRegistrationInterceptor
    {
        /// <summary>Whether the method of a callee is registered.</summary>
        bool IsCalleeProcedure(MethodInfo method);

        RegisterOptions GetRegisterOptions(MethodInfo method);

        /// <summary>The procedure the method is registered under.</summary>
        string GetProcedureUri(MethodInfo method);
    }

    /// <summary>Registers the methods marked with <see cref="WampProcedureAttribute"/> under its procedure.</summary>
    public class CalleeRegistrationInterceptor : ICalleeRegistrationInterceptor
    {
        private readonly RegisterOptions _registerOptions;

        public CalleeRegistrationInterceptor(RegisterOptions registerOptions)
        {
            _registerOptions = registerOptions;
        }

        public virtual bool IsCalleeProcedure(MethodInfo method) => method.IsDefined(typeof(WampProcedureAttribute), true);

        public virtual RegisterOptions GetRegisterOptions(MethodInfo method) => _registerOptions;

        public virtual string GetProcedureUri(MethodInfo method) => method.GetCustomAttribute<WampProcedureAttribute>(true)?.Procedure;
    }
}
