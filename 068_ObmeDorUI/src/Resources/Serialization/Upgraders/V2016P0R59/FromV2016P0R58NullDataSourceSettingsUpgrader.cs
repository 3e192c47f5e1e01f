/*
 * Fills in default data source settings while moving serialized models from V2016P0R58 to
 * V2016P0R59. Upgrade reads the data source's assembly-qualified type name and looks it up in a
 * static table of per-type defaults. Settings whose value is null, or an option caption with a
 * null value, are removed. Every default key that is then missing is appended. Option-caption
 * defaults are turned into JSON objects tagged with the same type name the emptiness check looks
 * for, so a value added here is not treated as empty if it is read again. Downgrade is not
 * supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core;
using Pelvazo.Primitives;
using Pelvazo.Serialization;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R59
{
    /// <summary>
    /// Acts both as the upgrader selected by CanUpgrade and as the transform run by Upgrade, and it
    /// edits the given JsonObject in place.
    /// </summary>
    public class FromV2016P0R58NullDataSourceSettingsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        /// <summary>
        /// This value is the password default for every credential-like setting in the table below.
        /// It is internal, so other code in the assembly can compare a stored value against it.
        /// </summary>
        internal static readonly string EncryptedEmptyPassword = "q0ELtzt6kEENIqdlQncVTC51xEPHekTs";
        /// <summary>
        /// This string is written as "$type" on every generated option caption and is also compared
        /// exactly in SettingIsEmptyOptionCaption, so the two uses must stay identical.
        /// </summary>
        private const string SSettingOptionCaptionQualifiedClassName = "ObmeDor.SerializationModel.SSettingOptionCaption, ObmeDor.SerializationModel";

        /// <summary>
        /// Keys are assembly-qualified data source type names, and each list holds the complete key
        /// set with its defaults, in the order missing keys get appended. Types not listed here are
        /// left untouched by Upgrade. The table is built once, so the Toggl date range is fixed
        /// when the class is first initialised: with current year Y it runs from 1 January Y−5 to
        /// 31 December Y+2.
        /// </summary>
        private static readonly IDictionary<string, IReadOnlyList<DataSourceSetting>> DefaultSettingsLookup = new Dictionary<string, IReadOnlyList<DataSourceSetting>>
        {
            {
                "ObmeDor.DataSource.DynamicsAx5.DynamicsAx5DataSource, ObmeDor.DataSource.DynamicsAx5",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("MsSqlServer", ""),
                    new DataSourceSetting("MsSqlAuthentication", new SSettingOptionCaption("Windows", "")),
                    new DataSourceSetting("MsSqlUserName", ""),
                    new DataSourceSetting("MsSqlPassword", EncryptedEmptyPassword),
                    new DataSourceSetting("MsSqlDatabase", ""),
                    new DataSourceSetting("AxServer", ""),
                    new DataSourceSetting("TcpPort", 2712),
                    new DataSourceSetting("AxUserName", ""),
                    new DataSourceSetting("AxPassword", EncryptedEmptyPassword),
                    new DataSourceSetting("CaptionLanguage", 1033),
                    new DataSourceSetting("AxVersion", new SSettingOptionCaption("Unknown", "")),
                    new DataSourceSetting("PrimaryCompany", ""),
                    new DataSourceSetting("SelectedCompanies", EmptyStringListToken),
                    new DataSourceSetting("ImpersonateAos", false),
                    new DataSourceSetting("MsSqlSetupCommands", "SET DEADLOCK_PRIORITY LOW;")
                }
            },
            {
                "ObmeDor.DataSource.DynamicsAx6.DynamicsAx6DataSource, ObmeDor.DataSource.DynamicsAx6",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("MsSqlServer", ""),
                    new DataSourceSetting("MsSqlAuthentication", new SSettingOptionCaption("Windows", "")),
                    new DataSourceSetting("MsSqlUserName", ""),
                    new DataSourceSetting("MsSqlPassword", EncryptedEmptyPassword),
                    new DataSourceSetting("MsSqlDatabase", ""),
                    new DataSourceSetting("AxServer", ""),
                    new DataSourceSetting("TcpPort", 2712),
                    new DataSourceSetting("WsdlPort", 8101),
                    new DataSourceSetting("AxUserName", ""),
                    new DataSourceSetting("AxPassword", EncryptedEmptyPassword),
                    new DataSourceSetting("CaptionLanguage", 1033),
                    new DataSourceSetting("AxVersion", new SSettingOptionCaption("Unknown", "")),
                    new DataSourceSetting("PrimaryCompany", ""),
                    new DataSourceSetting("SelectedCompanies", EmptyStringListToken),
                    new DataSourceSetting("PartitionRecId", 0),
                    new DataSourceSetting("LoadTableDescriptions", true),
                    new DataSourceSetting("ImpersonateAos", false),
                    new DataSourceSetting("MsSqlSetupCommands", "SET DEADLOCK_PRIORITY LOW;")
                }
            },
            {
                "ObmeDor.DataSource.DynamicsAx7.DynamicsAx7DataSource, ObmeDor.DataSource.DynamicsAx7",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("MsSqlServer", ""),
                    new DataSourceSetting("MsSqlAuthentication", new SSettingOptionCaption("Windows", "")),
                    new DataSourceSetting("MsSqlUserName", ""),
                    new DataSourceSetting("MsSqlPassword", EncryptedEmptyPassword),
                    new DataSourceSetting("MsSqlDatabase", ""),
                    new DataSourceSetting("UseDatabaseDirectly", false),
                    new DataSourceSetting("AxServer", ""),
                    new DataSourceSetting("AxUserName", ""),
                    new DataSourceSetting("AxPassword", EncryptedEmptyPassword),
                    new DataSourceSetting("AxClientId", ""),
                    new DataSourceSetting("CaptionLanguage", 1033),
                    new DataSourceSetting("AxVersion", new SSettingOptionCaption("Unknown", "")),
                    new DataSourceSetting("PrimaryCompany", ""),
                    new DataSourceSetting("SelectedCompanies", EmptyStringListToken),
                    new DataSourceSetting("PartitionRecId", 0),
                    new DataSourceSetting("DataServicePageSize", 50000),
                    new DataSourceSetting("MsSqlSetupCommands", "SET DEADLOCK_PRIORITY LOW;")
                }
            },
            {
                "ObmeDor.DataSource.Acumatica.AcumaticaDataSource, ObmeDor.DataSource.Acumatica",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("Url", ""),
                    new DataSourceSetting("UserName", ""),
                    new DataSourceSetting("Password", EncryptedEmptyPassword),
                }
            },
            {
                "ObmeDor.DataSource.Ado.AdoDataSource, ObmeDor.DataSource.Ado",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("DataProviderId", new SSettingOptionCaption("", "")),
                    new DataSourceSetting("ConnectionString", ""),
                    new DataSourceSetting("UserName", ""),
                    new DataSourceSetting("Password", EncryptedEmptyPassword),
                    new DataSourceSetting("IdentifierStartCharacter", '\"'),
                    new DataSourceSetting("IdentifierEndCharacter", '\"'),
                    new DataSourceSetting("RowsLimitTemplate", "TOP #ROWS_LIMIT#"),
                    new DataSourceSetting("RowsLimitPosition", new SSettingOptionCaption("InSelect", "")),
                    new DataSourceSetting("SupportsAliasWithAs", false),
                    new DataSourceSetting("SystemTableRegex", ""),
                    new DataSourceSetting("DateTimeFormatString", "yyyy-MM-dd HH:mm:ss.fff")
                }
            },
            {
                "ObmeDor.DataSource.AzureSql.AzureSqlDataSource, ObmeDor.DataSource.AzureSql",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("Server", new SSettingOptionCaption("", "")),
                    new DataSourceSetting("Authentication", new SSettingOptionCaption("Windows", "")),
                    new DataSourceSetting("UserName", ""),
                    new DataSourceSetting("Password", EncryptedEmptyPassword),
                    new DataSourceSetting("Database", new SSettingOptionCaption("", "")),
                    new DataSourceSetting("SetupCommands", "SET DEADLOCK_PRIORITY LOW;")
                }
            },
            {
                "ObmeDor.DataSource.Csv.CsvDataSource, ObmeDor.DataSource.Csv",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("FileLocation", ""),
                    new DataSourceSetting("UserName", ""),
                    new DataSourceSetting("Password", EncryptedEmptyPassword),
                    new DataSourceSetting("FilesFilter", "*.csv"),
                    new DataSourceSetting("SingleTable", false),
                    new DataSourceSetting("FirstRowIsHeaders", true),
                    new DataSourceSetting("SkipRows", 0),
                    new DataSourceSetting("Lcid", new SSettingOptionCaption(1033, "")),
                    new DataSourceSetting("Delimiter", new SSettingOptionCaption(',', "")),
                    new DataSourceSetting("Quote", '\"'),
                    new DataSourceSetting("Escape", '\"'),
                    new DataSourceSetting("Comment", '#')
                }
            },
            {
                "ObmeDor.DataSource.DB2.Db2DataSource, ObmeDor.DataSource.DB2",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("Server", ""),
                    new DataSourceSetting("Database", ""),
                    new DataSourceSetting("UserName", ""),
                    new DataSourceSetting("Password", EncryptedEmptyPassword)
                }
            },
            {
                "ObmeDor.DataSources.DynamicsCrm.DynamicsCrmDataSource, ObmeDor.DataSources.DynamicsCrm",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("CrmUrl", ""),
                    new DataSourceSetting("User", ""),
                    new DataSourceSetting("Password", EncryptedEmptyPassword),
                    new DataSourceSetting("CaptionLanguage", new SSettingOptionCaption(1033, ""))
                }
            },
            {
                "ObmeDor.DataSource.DynamicsMarketing.DynamicsMarketingDataSource, ObmeDor.DataSource.DynamicsMarketing",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("Url", ""),
                    new DataSourceSetting("RefreshToken", EncryptedEmptyPassword)
                }
            },
            {
                "ObmeDor.DataSource.Excel.ExcelDataSource, ObmeDor.DataSource.Excel",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("FileLocation", ""),
                    new DataSourceSetting("UserName", ""),
                    new DataSourceSetting("Password", EncryptedEmptyPassword),
                    new DataSourceSetting("FirstRowIsHeaders", true),
                    new DataSourceSetting("SkipRows", 0),
                    new DataSourceSetting("Lcid", new SSettingOptionCaption(1033, ""))
                }
            },
            {
                "ObmeDor.DataSource.MsSqlServer.MsSqlServerDataSource, ObmeDor.DataSource.MsSqlServer",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("Server", new SSettingOptionCaption("", "")),
                    new DataSourceSetting("Authentication", new SSettingOptionCaption("Windows", "")),
                    new DataSourceSetting("UserName", ""),
                    new DataSourceSetting("Password", EncryptedEmptyPassword),
                    new DataSourceSetting("Database", new SSettingOptionCaption("", "")),
                    new DataSourceSetting("SetupCommands", "SET DEADLOCK_PRIORITY LOW;")
                }
            },
            {
                "ObmeDor.DataSource.MySql.MySqlDataSource, ObmeDor.DataSource.MySql",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("Server", ""),
                    new DataSourceSetting("Database", ""),
                    new DataSourceSetting("UserName", ""),
                    new DataSourceSetting("Password", EncryptedEmptyPassword)
                }
            },
            {
                "ObmeDor.DataSource.OData.ODataDataSource, ObmeDor.DataSource.OData",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("Url", ""),
                    new DataSourceSetting("UserName", ""),
                    new DataSourceSetting("Password", EncryptedEmptyPassword)
                }
            },
            {
                "ObmeDor.DataSource.ODataAzureMarketplace.ODataAzureMarketplaceDataSource, ObmeDor.DataSource.ODataAzureMarketplace",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("Url", ""),
                    new DataSourceSetting("UserKey", EncryptedEmptyPassword)
                }
            },
            {
                "ObmeDor.Source.Odbc.OdbcDataSource, ObmeDor.Source.Odbc",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("ConnectionString", ""),
                    new DataSourceSetting("UserName", ""),
                    new DataSourceSetting("Password", EncryptedEmptyPassword),
                    new DataSourceSetting("IdentifierStartCharacter", '\"'),
                    new DataSourceSetting("IdentifierEndCharacter", '\"'),
                    new DataSourceSetting("RowsLimitTemplate", "TOP #ROWS_LIMIT#"),
                    new DataSourceSetting("RowsLimitPosition", new SSettingOptionCaption("InSelect", "")),
                    new DataSourceSetting("SupportsAliasWithAs", false),
                    new DataSourceSetting("SystemTableRegex", ""),
                    new DataSourceSetting("DateTimeFormatString", "yyyy-MM-dd HH:mm:ss.fff")
                }
            },
            {
                "ObmeDor.DataSource.Oracle.OracleAdoDataSource, ObmeDor.DataSource.Oracle",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("Server", ""),
                    new DataSourceSetting("Database", ""),
                    new DataSourceSetting("UserName", ""),
                    new DataSourceSetting("Password", EncryptedEmptyPassword)
                }
            },
            {
                "ObmeDor.DataSource.PostgreSql.PostgreSqlDataSource, ObmeDor.DataSource.PostgreSql",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("Host", ""),
                    new DataSourceSetting("Database", ""),
                    new DataSourceSetting("UserName", ""),
                    new DataSourceSetting("Password", EncryptedEmptyPassword)
                }
            },
            {
                "ObmeDor.DataSources.RssBus.RssSalesforceDataSource, ObmeDor.DataSources.RssBus",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("Url", "https://www.salesforce.com/services/Soap/c/30.0"),
                    new DataSourceSetting("UserName", ""),
                    new DataSourceSetting("Password", EncryptedEmptyPassword)
                }
            },
            {
                "ObmeDor.DataSource.SQLite.SQLiteDataSource, ObmeDor.DataSource.SQLite",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("Database", "")
                }
            },
            {
                "ObmeDor.DataSource.Toggl.TogglDataSource, ObmeDor.DataSource.Toggl",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("ApiToken", ""),
                    new DataSourceSetting("StartDate", new DateTime(DateTime.Now.Year - 5, 1, 1)),
                    new DataSourceSetting("EndDate", new DateTime(DateTime.Now.Year + 2, 12, 31))
                }
            },
            {
                "ObmeDor.DataSource.Vertica.VerticaDataSource, ObmeDor.DataSource.Vertica",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("Server", ""),
                    new DataSourceSetting("Port", 5433),
                    new DataSourceSetting("Database", ""),
                    new DataSourceSetting("UserName", ""),
                    new DataSourceSetting("Password", EncryptedEmptyPassword),
                    new DataSourceSetting("Schema", new SSettingOptionCaption("", ""))
                }
            },
            {
                "ObmeDor.DataSource.Zendesk.ZendeskDataSource, ObmeDor.DataSource.Zendesk",
                new List<DataSourceSetting>
                {
                    new DataSourceSetting("Domain", ""),
                    new DataSourceSetting("UserName", ""),
                    new DataSourceSetting("Password", EncryptedEmptyPassword)
                }
            }
        };

        /// <summary>
        /// Together with ToVersion, this places the step between V2016P0R58 and V2016P0R59 in the
        /// upgrade chain.
        /// </summary>
        public Version FromVersion => LegacyModellerVersion.V2016P0R58;

        public Version ToVersion => LegacyModellerVersion.V2016P0R59;

        /// <summary>
        /// For example, a DB2 source stored with Server "db1" and a null Password ends up as Server
        /// "db1", then Database "", UserName "", and Password EncryptedEmptyPassword, with the
        /// three defaults appended after the kept entry.
        /// </summary>
        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Only an exact match of the stored AssemblyQualifiedName against a table key gets
            // defaults. Any difference in namespace or assembly part skips the whole step.
            var typeName = json.ValueAs<JsonObject>("TypeProperties").ValueAs<string>("AssemblyQualifiedName");
            // Returning early leaves the JSON exactly as it was for data source types that have no
            // default table.
            if (!(DefaultSettingsLookup.ContainsKey(typeName)))
                return;

            var allSettings = DefaultSettingsLookup[typeName];

            // Both lookups are null-tolerant, so a missing Settings object or a missing $values
            // array gives null here instead of failing.
            var settings = json
                .SafeValueAs<JsonObject>("Settings")?
                .SafeValueAs<JsonArray>("$values");

            // Without a settings array there is nowhere to append defaults, so the object is left
            // unchanged.
            if (settings == null)
                return;

            // The matches are copied with ToList before removal so that the array is not changed
            // while it is still being enumerated. Only a null value or a null-valued option
            // caption counts as empty, so empty strings, zero and false are kept.
            settings
                .Values<JsonObject>()
                .Where((s => SettingIsEmpty(s["Value"])))
                .ToList()
                .ForEach((s => settings.Remove(s)));

            // These keys are collected after the removal step, so keys whose values were just
            // removed count as missing and receive defaults. Duplicate keys collapse into one
            // entry and are left in place.
            HashSet<string> existingSettings = settings
                .Values<JsonObject>()
                .Select(s => s.ValueAs<string>("Key"))
                .ToHashSet();

            // Defaults are appended in table order only for keys absent from the stored settings.
            // Stored keys that the table does not know are kept as they are.
            allSettings
                .Where(s => !existingSettings.Contains(s.Key))
                .ForEach(s => AddToSettings(settings, s));
        }

        /// <summary>
        /// A value counts as empty if the token is null or is a caption object whose inner Value is
        /// null.
        /// </summary>
        private static bool SettingIsEmpty(object jToken)
        {
            return jToken == null || SettingIsEmptyOptionCaption(jToken);
        }

        private static bool SettingIsEmptyOptionCaption(object jToken)
        {
            // The predicate matches only a JsonObject whose "$type" equals the caption class name
            // and whose "Value" is null. A caption with any non-null value, including an empty
            // string, is kept.
            return jToken.IfIs((JsonObject obj) => obj.SafeValueAs<string>("$type") == SSettingOptionCaptionQualifiedClassName && obj["Value"] == null);
        }

        /// <summary>
        /// The new entry has the same Key/Value shape that Upgrade reads back through "Key" and
        /// "Value".
        /// </summary>
        private static void AddToSettings(JsonArray settings, DataSourceSetting s)
        {
            // The check uses an exact type comparison, so only the private SSettingOptionCaption
            // becomes a tagged object. Strings, numbers, chars, booleans, dates and the list token
            // are stored as the value itself.
            JsonObject jObject = new JsonObject
            {
                {
                    "Key",
                    s.Key
                },
                {
                    "Value",
                    s.Value.GetType() == typeof(SSettingOptionCaption) ? CreateOptionCaptionJObject(s) : s.Value
                }
            };
            // The entry is added at the end of the array, after all existing settings.
            settings.Add(jObject);
        }

        /// <summary>
        /// The JSON object is built from the caption instance's public Value and Caption
        /// properties, and then a "$type" entry is added.
        /// </summary>
        private static JsonObject CreateOptionCaptionJObject(DataSourceSetting s)
        {
            JsonObject jsonObject = JsonObject.FromObject(s.Value);
            // Without this tag, the added caption would not carry the type name that
            // SettingIsEmptyOptionCaption compares against.
            jsonObject.Add("$type", SSettingOptionCaptionQualifiedClassName);
            return jsonObject;
        }

        // One-way, like the other upgraders: the null settings it fills in are not taken out again.
        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new NotSupportedException();

        /// <summary>
        /// Selection is by exact, case-sensitive equality with the SDataSource class name, so other
        /// serialized classes are never passed to Upgrade.
        /// </summary>
        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        /// <summary>
        /// Each read builds a new object shaped like a serialized List of strings: a "$type" name
        /// plus an empty "$values" array.
        /// </summary>
        private static JsonObject EmptyStringListToken =>
            new JsonObject
            {
                {
                "$type",
                "System.Collections.Generic.List`1[[System.String, mscorlib]], mscorlib"
                },
                {
                "$values",
                new JsonArray()
                }
            };

        /// <summary>
        /// The class exists only to carry a default value and caption until
        /// CreateOptionCaptionJObject turns it into JSON. Every default in the table uses an empty
        /// caption.
        /// </summary>
        private class SSettingOptionCaption : object
        {
            /// <summary>
            /// The value is typed as object, so a caption can hold a string, an int or a char, as
            /// the Csv Lcid and Delimiter defaults do.
            /// </summary>
            public SSettingOptionCaption(object value, string caption)
            {
                this.Caption = caption;
                this.Value = value;
            }

            public string Caption { get; }

            public object Value { get; }
        }
    }
}
