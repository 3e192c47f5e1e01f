// Part of the WampSharp stand-in (not served here): callee proxies, interface proxies (Castle
// DynamicProxy) whose methods call the remote procedures their interceptor names.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Newtonsoft.Json.Linq;
using WampSharp.V2.Client;

namespace WampSharp.V2.CalleeProxy
{
    internal static class CalleeProxyFactory
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        public static TProxy Create<TProxy>(WampClientSession session, ICalleeProxyInterceptor interceptor) where TProxy : class =>
            Generator.CreateInterfaceProxyWithoutTarget<TProxy>(new CalleeProxyInvocationHandler(session, interceptor));
    }

    /// <summary>
    /// Turns a proxy method call into a procedure call: the arguments (bar a CancellationToken, which
    /// cancels the call) go by position, and the first result value becomes the method's result.
    /// Methods that return a Task complete when the call does; others wait for it.
    /// </summary>
    public sealed class CalleeProxyInvocationHandler : IInterceptor
    {
        private static readonly MethodInfo CallTypedMethod =
            typeof(CalleeProxyInvocationHandler).GetMethod(nameof(CallTyped), BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly ConcurrentDictionary<Type, MethodInfo> CallTypedByResult = new ConcurrentDictionary<Type, MethodInfo>();

        private readonly WampClientSession _session;
        private readonly ICalleeProxyInterceptor _interceptor;

        internal CalleeProxyInvocationHandler(WampClientSession session, ICalleeProxyInterceptor interceptor)
        {
            _session = session;
            _interceptor = interceptor;
        }

        /// <summary>
        /// Every call goes out without call options, since this stub never asks the interceptor's
        /// GetCallOptions for this method's options; WampSharp's callee proxies send the options
        /// the interceptor returns for the method with each call.
        /// </summary>
        public void Intercept(IInvocation invocation)
        {
            var method = invocation.Method;
            var procedure = _interceptor.GetProcedureUri(method)
                            ?? throw new InvalidOperationException("The method " + method.DeclaringType?.Name + "." + method.Name + " names no procedure");
            var arguments = invocation.Arguments.Where(a => !(a is CancellationToken)).ToArray();
            var cancellationToken = invocation.Arguments.OfType<CancellationToken>().FirstOrDefault();
            var returnType = method.ReturnType;

            if (returnType == typeof(Task))
            {
                invocation.ReturnValue = _session.Call(procedure, arguments, cancellationToken);
            }
            else if (returnType.IsGenericType && returnType.GetGenericTypeDefinition() == typeof(Task<>))
            {
                var resultType = returnType.GetGenericArguments()[0];
                var callTyped = CallTypedByResult.GetOrAdd(resultType, t => CallTypedMethod.MakeGenericMethod(t));
                invocation.ReturnValue = callTyped.Invoke(this, new object[] { procedure, arguments, cancellationToken });
            }
            else
            {
                var result = _session.Call(procedure, arguments, cancellationToken).GetAwaiter().GetResult();
                if (returnType != typeof(void))
                    invocation.ReturnValue = Convert(result, returnType);
            }
        }

        private async Task<T> CallTyped<T>(string procedure, object[] arguments, CancellationToken cancellationToken)
        {
            var result = await _session.Call(procedure, arguments, cancellationToken).ConfigureAwait(false);
            return (T)Convert(result, typeof(T));
        }

        private object Convert(JToken result, Type type)
        {
            if (result == null || result.Type == JTokenType.Null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            return result.ToObject(type, _session.Serializer);
        }
    }
}
