/*
 * Supplies JSON settings for API output by taking the shared clean settings and switching property
 * names to camelCase.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Pelvazo.JsonSerialization;

namespace Pelvazo.Web.Core.Api
{
    public static class ApiJsonSettings
    {
        public static JsonSerializerSettings Api
        {
            get
            {
                var settings = JsonSettings.Clean;
                // This replaces any contract resolver the clean settings already had.
                settings.ContractResolver = new CamelCasePropertyNamesContractResolver();
                return settings;
            }
        }
    }
}
