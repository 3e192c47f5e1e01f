/*
 * Compact JSON settings for console log output: no type names, no indentation, null members left
 * out, and enums written by name.
 */
#region

using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

#endregion

namespace Pelvazo.DataSourceProcess.Startup.Api.Console
{
    public class ConsoleJsonSettings
    {
        /// <summary>
        /// Each access builds a new instance, so one caller's changes never reach another.
        /// </summary>
        public static JsonSerializerSettings Logging => new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.None,
            Formatting = Formatting.None,
            NullValueHandling = NullValueHandling.Ignore,
            Converters = new List<JsonConverter>
                { new StringEnumConverter { } }
        };
    }
}
