/*
 * Serializes commands to JSON and back with full type names embedded. The binder controls how
 * names map to types, and the container-aware resolver creates commands through DI. When the
 * container fails during deserialization, the inner cause is logged and rethrown.
 */
using System;
using System.Runtime.ExceptionServices;
using Autofac.Core;
using Newtonsoft.Json;
using Pelvazo.Web.Core.Commands;

namespace Pelvazo.Web.Core.Commands.Serialization
{
    public class CommandJsonSerializer : ICommandJsonSerializer
    {
        private Serilog.ILogger _logger;
        private readonly JsonSerializerSettings _serializerSettings;

        public CommandJsonSerializer(AutofacCommandContractResolver resolver, CommandSerializationBinder commandSerializationBinder, Serilog.ILogger logger)
        {
            _logger = logger;
            // The settings are built once per instance and reused on every call.
            _serializerSettings = CreateSerializerSettings(resolver, commandSerializationBinder);
        }

        public string Serialize(ICommandBase value)
        {
            return JsonConvert.SerializeObject(value, _serializerSettings);
        }

        public T Deserialize<T>(string json)
            where T : ICommandBase
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json, _serializerSettings);
            }
            catch (DependencyResolutionException ex)
            {
                // Autofac wraps the real failure, so the inner exception, if any, is what gets
                // logged and rethrown with its original stack trace.
                var rootException = ex.InnerException ?? ex;
                _logger.Error(rootException, "Could not resolve command {Type}", typeof(T));
                ExceptionDispatchInfo.Capture(rootException).Throw();
                // Unreachable, because Throw always throws; the catch block still has to end in a
                // throw or return.
                throw;
            }
        }

        private static JsonSerializerSettings CreateSerializerSettings(
            AutofacCommandContractResolver autofacCommandContractResolver,
            CommandSerializationBinder commandSerializationBinder)
        {
            // TypeNameHandling.All writes a $type entry for every object, so commands come back as
            // their concrete types.
            return new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All,
                ContractResolver = autofacCommandContractResolver,
                SerializationBinder = commandSerializationBinder
            };
        }
    }
}
