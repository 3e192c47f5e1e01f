// Stand-in for CacheManager.Core's configuration (not served): what CacheFactory.Build's settings callback gives,
// and the manager/handle configurations a cache handle is made with.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CacheManager.Core
{
    public class CacheManagerConfiguration
    {
        public string Name { get; internal set; }

        internal Type LoggerFactoryType { get; set; }
        internal object[] LoggerFactoryArguments { get; set; } = Array.Empty<object>();
        internal JsonSerializerSettings SerializationSettings { get; set; } = new JsonSerializerSettings();
        internal JsonSerializerSettings DeserializationSettings { get; set; } = new JsonSerializerSettings();
        internal List<CacheHandleConfiguration> Handles { get; } = new List<CacheHandleConfiguration>();
    }

    public class CacheHandleConfiguration
    {
        public string Name { get; internal set; }

        public bool IsBackplaneSource { get; internal set; }

        internal Type HandleType { get; set; }
        internal object[] ConfigurationTypes { get; set; } = Array.Empty<object>();
    }

    /// <summary>The settings callback of <see cref="CacheFactory.Build(string, Action{ConfigurationBuilderCachePart})"/>.</summary>
    public class ConfigurationBuilderCachePart
    {
        internal ConfigurationBuilderCachePart(CacheManagerConfiguration configuration)
        {
            Configuration = configuration;
        }

        internal CacheManagerConfiguration Configuration { get; }

        /// <summary>Logs through a logger factory of the given type, made with the given arguments.</summary>
        public ConfigurationBuilderCachePart WithLogging(Type loggerFactoryType, params object[] args)
        {
            Configuration.LoggerFactoryType = loggerFactoryType;
            Configuration.LoggerFactoryArguments = args ?? Array.Empty<object>();
            return this;
        }

        /// <summary>Serializes cached values as JSON with the given settings.</summary>
        public ConfigurationBuilderCachePart WithJsonSerializer(JsonSerializerSettings serializationSettings, JsonSerializerSettings deserializationSettings)
        {
            Configuration.SerializationSettings = serializationSettings;
            Configuration.DeserializationSettings = deserializationSettings;
            return this;
        }

        /// <summary>Adds a cache handle of the given (open generic) type, made with the extra arguments after the standard ones.</summary>
        public ConfigurationBuilderCachePart WithHandle(Type cacheHandleBaseType, string handleName, bool isBackplaneSource, params object[] configurationTypes)
        {
            Configuration.Handles.Add(new CacheHandleConfiguration
            {
                HandleType = cacheHandleBaseType,
                Name = handleName,
                IsBackplaneSource = isBackplaneSource,
                ConfigurationTypes = configurationTypes ?? Array.Empty<object>(),
            });
            return this;
        }
    }
}
