/*
 * Converts the typed-property form of a DynamicsNav data source's settings, as saved before
 * V2016P0R58, into a flat list of key/value DataSourceSetting entries. GetSettings finds named
 * property objects by their Key field through three static lookup helpers. It flattens the nested
 * SqlConnectionInfo object through MsSqlConnectionInfoSettings. Wherever a value is absent it
 * substitutes a default, so a property missing from the input still produces its setting. The
 * helpers share no state and read only the list they are given.
 */
using System.Collections.Generic;
using System.Linq;

using ObmeDor.Core;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R57;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R58;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R58
{
    public class DynamicsNavDataSourceSettingsUpgrader : ITypedPropertiesDataSourceSettingsReader, ITypedPropertiesToDictionaryDataSourceSettingsProvider
    {
        private const string CaptionLanguageKey = "CaptionLanguage";
        private const string PrimaryCompanyKey = "PrimaryCompany";
        private const string SelectedCompaniesKey = "SelectedCompanies";
        private const string VersionKey = "Version";
        private const string InvalidIdentifierCharactersKey = "InvalidIdentifierCharacters";
        private const string ServerKey = "Server";
        private const string UserNameKey = "UserName";
        private const string PasswordKey = "Password";
        private const string AuthenticationKey = "Authentication";
        private const string DatabaseKey = "Database";
        private const string SetupCommandsKey = "SetupCommands";

        public string DataSourceTypeName
        {
            get { return "ObmeDor.DataSource.DynamicsNav.DynamicsNavDataSource, ObmeDor.DataSource.DynamicsNav"; }
        }

        public global::System.Version FromVersion
        {
            get { return LegacyModellerVersion.V2016P0R57; }
        }

        public global::System.Version ToVersion
        {
            get { return LegacyModellerVersion.V2016P0R58; }
        }

        /// <summary>
        /// Lazily yields eleven settings in a fixed order: the six connection settings first, then
        /// caption language, primary company, selected companies, version and invalid identifier
        /// characters. Nothing is read until the result is enumerated.
        /// </summary>
        public IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties,
            IUpgradeMessageLogger logger
        )
        {
            // When no SqlConnectionInfo property exists, null is passed and each connection
            // setting falls back to its default.
            foreach (var dataSourceSetting in MsSqlConnectionInfoSettings(GetJsonObject("SqlConnectionInfo", typeProperties)))
            {
                yield return dataSourceSetting;
            }

            // Example: with no CaptionLanguage property the lookup gives null and the setting
            // becomes 1033, while a stored 1031 passes through unchanged.
            yield return new DataSourceSetting(CaptionLanguageKey, GetIntValueSafe("CaptionLanguage", typeProperties) ?? 1033);
            yield return new DataSourceSetting(PrimaryCompanyKey, GetStringValueSafe(PrimaryCompanyKey, typeProperties) ?? string.Empty);
            // Unlike the other settings, this one stays null when the property is missing. When
            // the property is present, the result of CloneAndClearIds is stored rather than the
            // original object.
            yield return new DataSourceSetting(SelectedCompaniesKey, GetJsonObject(SelectedCompaniesKey, typeProperties)?.CloneAndClearIds());
            yield return new DataSourceSetting(VersionKey, GetStringValueSafe(VersionKey, typeProperties) ?? "Unknown");
            // This value comes from inside the nested DatabaseProperties object, not from a
            // top-level property. If either level is absent, the setting is an empty string.
            yield return new DataSourceSetting(InvalidIdentifierCharactersKey
                , GetJsonObject("DatabaseProperties", typeProperties)?.SafeValueAs<string>(InvalidIdentifierCharactersKey) ?? string.Empty
            );
        }

        /// <summary>
        /// Every read uses null-conditional access, so a null connectionInfo still yields all six
        /// settings with their defaults: empty strings, Windows authentication and a fixed password
        /// fallback.
        /// </summary>
        private static IEnumerable<DataSourceSetting> MsSqlConnectionInfoSettings(JsonObject connectionInfo)
        {
            yield return new DataSourceSetting(ServerKey, connectionInfo?.SafeValueAs<string>(ServerKey) ?? string.Empty);
            yield return new DataSourceSetting(UserNameKey, connectionInfo?.SafeValueAs<string>(UserNameKey) ?? string.Empty);
            // The password is read from the EncryptedValue field of a nested Password object, not
            // from a plain string value.
            yield return new DataSourceSetting(PasswordKey, connectionInfo?.SafeValueAs<JsonObject>(PasswordKey)?.SafeValueAs<string>("EncryptedValue") ?? "q0ELtzt6kEENIqdlQncVTC51xEPHekTs");
            yield return new DataSourceSetting(AuthenticationKey, connectionInfo?.SafeValueAs<string>(AuthenticationKey) ?? "Windows");
            yield return new DataSourceSetting(DatabaseKey, connectionInfo?.SafeValueAs<string>(DatabaseKey) ?? string.Empty);
            yield return new DataSourceSetting(SetupCommandsKey, connectionInfo?.SafeValueAs<string>(SetupCommandsKey) ?? string.Empty);
        }

        /// <summary>
        /// SingleOrDefault returns null when no property has the key and throws
        /// InvalidOperationException when two or more share it, so duplicate keys stop the whole
        /// conversion.
        /// </summary>
        private static string GetStringValueSafe(string key, IReadOnlyList<JsonObject> typeProperties)
        {
            return typeProperties.SingleOrDefault(t => t.ValueAs<string>("Key") == key)?.SafeValueAs<string>("Value");
        }

        /// <summary>
        /// The null-conditional operator lifts the int result to int?, so a missing property gives
        /// null for the caller's ?? default.
        /// </summary>
        private static int? GetIntValueSafe(string key, IReadOnlyList<JsonObject> typeProperties)
        {
            return typeProperties.SingleOrDefault(t => t.ValueAs<string>("Key") == key)?.SafeValueAs<int>("Value");
        }

        /// <summary>
        /// Returns the nested object stored under Value, or null when no property has the key.
        /// Callers chain ?. on the result, so that null carries through to their defaults.
        /// </summary>
        private static JsonObject GetJsonObject(string key, IReadOnlyList<JsonObject> typeProperties)
        {
            return typeProperties.SingleOrDefault(t => t.ValueAs<string>("Key") == key)?.ValueAs<JsonObject>("Value");
        }
    }
}
