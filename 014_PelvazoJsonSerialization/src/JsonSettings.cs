/*
 * Builds the Json.NET settings profiles used across the program, each suited to one use:
 * persistence, Microsoft Ajax style output, client, SignalR, TypeScript and plain output. Every
 * property is expression-bodied or builds a new object in its getter, so each read returns a fresh
 * JsonSerializerSettings that a caller may change without affecting other callers. The
 * client-facing profiles all start from the private ClientBase and then add to it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using NodaTime.Serialization.JsonNet;
using Pelvazo.Serialization;

namespace Pelvazo.JsonSerialization
{
    public static class JsonSettings
    {
        /// <summary>
        /// These resolver and binder instances are created once and shared by every settings object
        /// built here.
        /// </summary>
        private static readonly PersistedJsonContractResolver PersistedJsonContractResolver =
            new PersistedJsonContractResolver();

        private static readonly PrivateFieldsContractResolver PrivateFieldsContractResolver =
            new PrivateFieldsContractResolver();

        private static readonly KnownTypeBinder KnownTypeBinder = new KnownTypeBinder();

        /// <summary>
        /// Writes $type only on objects, not on collections, using full assembly names, and writes
        /// null members.
        /// </summary>
        public static JsonSerializerSettings MicrosoftAjax => new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Objects,
            TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Full,
            Formatting = Formatting.Indented,
            ConstructorHandling = ConstructorHandling.Default,
            NullValueHandling = NullValueHandling.Include
        };

        /// <summary>
        /// Compact output with $type on objects and collections and $id/$ref on every object, so
        /// cycles and shared objects round-trip. Untyped floating-point values are read as decimal.
        /// ConfigureForNodaTime then adds NodaTime converters that resolve zones from Tzdb.
        /// </summary>
        public static JsonSerializerSettings Persistence => new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All,
                Formatting = Formatting.None,
                ContractResolver = PersistedJsonContractResolver,
                ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
                TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
                PreserveReferencesHandling = PreserveReferencesHandling.All,
                ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
                NullValueHandling = NullValueHandling.Ignore,
                FloatParseHandling = FloatParseHandling.Decimal,
                Converters = new List<JsonConverter> { new EnumConverter() }
            }
            .ConfigureForNodaTime(NodaTime.DateTimeZoneProviders.Tzdb);

        /// <summary>
        /// Matches Persistence except for indented output, the private-fields resolver, and no
        /// NodaTime or decimal float handling.
        /// </summary>
        public static JsonSerializerSettings Default => new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.All,
            Formatting = Formatting.Indented,
            ContractResolver = PrivateFieldsContractResolver,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
            PreserveReferencesHandling = PreserveReferencesHandling.All,
            ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
            NullValueHandling = NullValueHandling.Ignore,
            Converters = new List<JsonConverter> { new EnumConverter() }
        };

        public static JsonSerializerSettings Client
        {
            get
            {
                // ClientBase returns a new object on each read, so adding a converter here never
                // leaks into other profiles. The converter order is then DateTime, LocalDate,
                // Enum.
                var clientSettings = ClientBase;
                clientSettings.Converters.Add(new EnumConverter());
                clientSettings.Formatting = Formatting.Indented;

                return clientSettings;
            }
        }

        /// <summary>
        /// With TypeNameHandling.None no $type is written, so the output holds only the data.
        /// </summary>
        public static JsonSerializerSettings Clean => new JsonSerializerSettings
        {
            Formatting = Formatting.Indented,
            NullValueHandling = NullValueHandling.Ignore,
            TypeNameHandling = TypeNameHandling.None,
            Converters = new List<JsonConverter> { new EnumConverter() }
        };

        public static JsonSerializerSettings SignalR
        {
            get
            {
                var signalRSettings = ClientBase;
                // Same as Client, but formatting stays at the settings default rather than
                // indented.
                signalRSettings.Converters.Add(new EnumConverter());

                return signalRSettings;
            }
        }

        /// <summary>
        /// ClientBase unchanged, so unlike Client and SignalR it has no EnumConverter.
        /// </summary>
        public static JsonSerializerSettings TypeScript => ClientBase;

        /// <summary>
        /// Type names on objects are resolved through KnownTypeBinder. DateTimes are converted to
        /// UTC, and HTML-sensitive characters in strings are escaped.
        /// </summary>
        private static JsonSerializerSettings ClientBase => new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Objects,
            SerializationBinder = KnownTypeBinder,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
            NullValueHandling = NullValueHandling.Include,
            DateTimeZoneHandling = DateTimeZoneHandling.Utc,
            StringEscapeHandling = StringEscapeHandling.EscapeHtml,
            Converters = new List<JsonConverter> { new DateTimeConverter(), new LocalDateConverter() }
        };
    }
}
