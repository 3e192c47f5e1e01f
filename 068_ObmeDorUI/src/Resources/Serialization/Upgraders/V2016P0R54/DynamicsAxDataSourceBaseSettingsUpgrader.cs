/*
 * Turns the typed key/value property objects of a serialized AX data source into a flat sequence
 * of DataSourceSetting entries. GetSettings concatenates the common settings from BaseAxSettings
 * with the subclass's VersionSpecificSettings, then drops every setting whose value is null. The
 * common settings are the SQL connection fields, then the AX server, the credentials, the caption
 * language, the version and the companies. Each lookup helper finds the property object whose
 * "Key" matches and reads its "Value". All sequences are lazy, so nothing is read until the result
 * is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R54
{
    public abstract class DynamicsAxDataSourceBaseSettingsUpgrader : ITypedPropertiesDataSourceSettingsReader
    {
        #region Implementation of ITypedPropertiesDataSourceSettingsReader

        public abstract string DataSourceTypeName { get; }

        public global::System.Version FromVersion
        {
            get { return LegacyModellerVersion.V2016P0R53; }
        }

        public global::System.Version ToVersion
        {
            get { return LegacyModellerVersion.V2016P0R54; }
        }

        public IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties, IUpgradeMessageLogger logger)
        {
            var settings = BaseAxSettings(typeProperties)
                .Concat(VersionSpecificSettings(typeProperties))
                .Where(s => s.Value != null);

            // The query is deferred, so enumerating it twice runs every lookup and the
            // SelectedCompanies clone again.
            return settings;
        }

        #endregion

        private static IEnumerable<DataSourceSetting> BaseAxSettings(IReadOnlyList<JsonObject> typeProperties)
        {
            // The SQL connection fields are emitted first, each under an "MsSql" key prefix.
            foreach (var axSetting in MsSqlConnectionInfoSettings(GetJsonObject("SqlConnectionInfo", typeProperties)))
            {
                yield return axSetting;
            }

            yield return new DataSourceSetting("AxServer", GetStringValueSafe("AxServer", typeProperties));
            // Output keys differ from the source keys here: "UserName" becomes "AxUserName", and
            // below, "Version" becomes "AxVersion".
            yield return new DataSourceSetting("AxUserName", GetStringValueSafe("UserName", typeProperties));
            // Only the "EncryptedValue" string of the password object is carried over; it stays
            // encrypted.
            yield return new DataSourceSetting("AxPassword", GetJsonObject("Password", typeProperties)?.SafeValueAs<string>("EncryptedValue"));
            // For example, a list with no "CaptionLanguage" entry yields CaptionLanguage = 1033.
            yield return new DataSourceSetting("CaptionLanguage", GetIntValueSafe("CaptionLanguage", typeProperties) ?? 1033);
            yield return new DataSourceSetting("AxVersion", GetStringValueSafe("Version", typeProperties) ?? "Unknown");
            yield return new DataSourceSetting("PrimaryCompany", GetStringValueSafe("PrimaryCompany", typeProperties) ?? string.Empty);
            // The stored companies object is passed through CloneAndClearIds rather than being
            // emitted as it is.
            yield return new DataSourceSetting("SelectedCompanies", GetJsonObject("SelectedCompanies", typeProperties).CloneAndClearIds());
        }

        protected static object GetValue(string key, IReadOnlyList<JsonObject> typeProperties)
        {
            // SingleOrDefault throws if two property objects share the key. A missing key yields
            // null through the "?." operator.
            return typeProperties.SingleOrDefault(t => t.ValueAs<string>("Key") == key)?["Value"];
        }

        protected static string GetStringValueSafe(string key, IReadOnlyList<JsonObject> typeProperties)
        {
            return typeProperties.SingleOrDefault(t => t.ValueAs<string>("Key") == key)?.SafeValueAs<string>("Value");
        }

        protected static bool? GetBoolValueSafe(string key, IReadOnlyList<JsonObject> typeProperties)
        {
            // The result is null when the key is absent, which lets callers apply defaults with
            // "??".
            return typeProperties.SingleOrDefault(t => t.ValueAs<string>("Key") == key)?.SafeValueAs<bool>("Value");
        }

        protected static int? GetIntValueSafe(string key, IReadOnlyList<JsonObject> typeProperties)
        {
            return typeProperties.SingleOrDefault(t => t.ValueAs<string>("Key") == key)?.SafeValueAs<int>("Value");
        }

        protected static long? GetLongValueSafe(string key, IReadOnlyList<JsonObject> typeProperties)
        {
            return typeProperties.SingleOrDefault(t => t.ValueAs<string>("Key") == key)?.SafeValueAs<long>("Value");
        }

        private static JsonObject GetJsonObject(string key, IReadOnlyList<JsonObject> typeProperties)
        {
            // Unlike the other helpers, this one reads the value with ValueAs rather than
            // SafeValueAs.
            return typeProperties.SingleOrDefault(t => t.ValueAs<string>("Key") == key)?.ValueAs<JsonObject>("Value");
        }

        private static IEnumerable<DataSourceSetting> MsSqlConnectionInfoSettings(JsonObject connectionInfo)
        {
            yield return new DataSourceSetting("MsSqlServer", connectionInfo.SafeValueAs<string>("Server"));
            yield return new DataSourceSetting("MsSqlUserName", connectionInfo.SafeValueAs<string>("UserName"));
            yield return new DataSourceSetting("MsSqlPassword", connectionInfo.SafeValueAs<JsonObject>("Password")?.SafeValueAs<string>("EncryptedValue"));
            yield return new DataSourceSetting("MsSqlAuthentication", connectionInfo.SafeValueAs<string>("Authentication"));
            yield return new DataSourceSetting("MsSqlDatabase", connectionInfo.SafeValueAs<string>("Database"));
            yield return new DataSourceSetting("MsSqlSetupCommands", connectionInfo.SafeValueAs<string>("SetupCommands"));
        }

        /// <summary>
        /// Subclasses receive the same property list, and their results are appended after the base
        /// settings before the null filter runs.
        /// </summary>
        protected abstract IEnumerable<DataSourceSetting> VersionSpecificSettings(IReadOnlyList<JsonObject> typeProperties);
    }
}
