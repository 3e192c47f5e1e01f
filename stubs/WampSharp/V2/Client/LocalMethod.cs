// Part of the WampSharp stand-in (not served here): runs a callee or subscriber method for a message,
// binding the message's arguments to the method's parameters by position.
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WampSharp.V2.Client
{
    internal sealed class LocalMethod
    {
        private readonly object _instance;
        private readonly MethodInfo _method;
        private readonly ParameterInfo[] _parameters;

        public LocalMethod(object instance, MethodInfo method)
        {
            _instance = instance;
            _method = method;
            _parameters = method.GetParameters();
        }

        public string Name => _method.DeclaringType?.Name + "." + _method.Name;

        /// <summary>
        /// Calls the method; a <see cref="CancellationToken"/> parameter gets <paramref name="cancellationToken"/>,
        /// a missing argument the parameter's default. Gives the method's result as JSON (null for none).
        /// </summary>
        public async Task<JToken> Invoke(JArray arguments, JsonSerializer serializer, CancellationToken cancellationToken)
        {
            var values = new object[_parameters.Length];
            var position = 0;
            for (var i = 0; i < _parameters.Length; i++)
            {
                var type = _parameters[i].ParameterType;
                if (type == typeof(CancellationToken))
                    values[i] = cancellationToken;
                else if (arguments != null && position < arguments.Count)
                    values[i] = arguments[position++].ToObject(type, serializer);
                else if (_parameters[i].HasDefaultValue)
                    values[i] = _parameters[i].DefaultValue;
                else
                    values[i] = type.IsValueType ? Activator.CreateInstance(type) : null;
            }

            object returned;
            try
            {
                returned = _method.Invoke(_instance, values);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }

            object result = returned;
            if (returned is Task task)
            {
                await task.ConfigureAwait(false);
                var taskType = task.GetType();
                result = taskType.IsGenericType && _method.ReturnType != typeof(Task)
                    ? taskType.GetProperty(nameof(Task<object>.Result))?.GetValue(task)
                    : null;
            }

            if (_method.ReturnType == typeof(void) || _method.ReturnType == typeof(Task))
                return null;
            return result == null ? JValue.CreateNull() : JToken.FromObject(result, serializer);
        }

        /// <summary>The public instance methods of the instance's class and of its interfaces that <paramref name="select"/> picks.</summary>
        public static MethodInfo[] MethodsOf(object instance, Func<MethodInfo, bool> select)
        {
            var type = instance.GetType();
            return type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Concat(type.GetInterfaces().SelectMany(i => i.GetMethods()))
                .Where(select)
                .ToArray();
        }
    }
}
