/*
 * Implements a .NET settings provider that reads and writes application-scoped settings as key and
 * value strings in a SQL table named by a SettingsTableSchema. GetPropertyValues creates a value
 * for each application-scoped property, loads the whole table in one query and copies matching
 * serialized values across. SetPropertyValues writes each dirty value through an update-or-insert
 * command. SQL text is built on first use and cached per instance, and reads return no rows when
 * the database is unconfigured, offline or failing.
 */
using System;
using System.Collections.Generic;

using System.Configuration;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Data;

using Microsoft.ApplicationBlocks.Data;

using Serilog;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Settings
{
    public class SqlSettingsProvider : SettingsProvider

    {
        /// <summary>
        /// Set once in the constructor; the ApplicationName setter discards any assignment.
        /// </summary>
        readonly string _applicationName;
        private string _updateCommandText;
        private string _loadAllCommandText;

        private string UpdateCommandText
        {
            get
            {
                // Built on first use and cached, with the schema names read at that moment, so
                // later changes to TableSchema's names do not reach the cached text.
                if (_updateCommandText == null)
                {
                    // Counts the rows with this key, updates when exactly one exists and inserts
                    // otherwise; key and value are passed as the @Key and @Value parameters.
                    var upSertQuery = new string[] {

                              "DECLARE @KeyExists AS INT",
                              "SET @KeyExists = (SELECT count(*) FROM $(TableName) WHERE $(KeyColumnName) = @Key)",
                              "IF (@KeyExists = 1)",
                              "BEGIN",
                              "    UPDATE $(TableName)",
                              "    SET    $(ValueColumnName)=@Value",
                              "    WHERE  $(KeyColumnName)=@Key",
                              "END",
                              "ELSE",
                              "BEGIN",
                              "    INSERT INTO $(TableName)(",
                              "        $(KeyColumnName),",
                              "        $(ValueColumnName)",
                              "        )",
                              "    VALUES",
                              "        (@Key,",
                              "        @Value)",
                              "END"
                    };
                    _updateCommandText = ReplaceSchemaMarkup(string.Join("\r\n", upSertQuery));

                }
                return _updateCommandText;
            }
        }

        private string LoadAllCommandText
        {
            get
            {
                // Uses the same caching as UpdateCommandText and returns every key and value
                // column pair in the table, key first.
                return _loadAllCommandText ?? (
                    _loadAllCommandText = ReplaceSchemaMarkup("SELECT $(KeyColumnName), $(ValueColumnName) FROM $(TableName)"));

            }
        }

        public override string ApplicationName
        {
            get { return _applicationName; }
            set
            {
            }
        }

        SettingsTableSchema TableSchema { get; }

        protected SqlSettingsProvider(string name, SettingsTableSchema tableSchema)
        {
            _applicationName = name;
            TableSchema = tableSchema;
        }

        /// <summary>
        /// The name argument is ignored, and the fixed ApplicationName is used in its place.
        /// </summary>
        public override void Initialize(string name, NameValueCollection config)
        {
            // Initialize must call the base initialize with the application name - or we'll end up in infinite recursion!
            base.Initialize(ApplicationName, config);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            var settings = new SettingsPropertyValueCollection();

            // Create SettingsPropertyValues from SettingsProperties so we have a return collection to return
            foreach (SettingsProperty prop in collection)
            {

                // Ignore user-scoped setting properties and create a SettingsPropertyValue with the setting Name
                if (SettingsPropertyHelper.IsApplicationScoped(prop))
                {
                    // IsDirty false marks the value as unchanged, so SetPropertyValues skips it
                    // unless it is modified later.
                    var setting = new SettingsPropertyValue(prop)
                    {
                        IsDirty = false
                    };
                    settings.Add(setting);
                }
            }

            // All rows are read in a single query before any matching, not one query per setting.
            var settingValuesFromDatabase = GetSettingsValuesFromDatabase();

            //For each setting, see if a value was found in the database
            foreach (SettingsPropertyValue setting in settings)
            {
                string serializedValue;
                // Matching is case-sensitive because the dictionary uses the default string
                // comparer; settings without a row are left untouched and keep their default.
                if (settingValuesFromDatabase.TryGetValue(setting.Name, out serializedValue))
                {
                    setting.SerializedValue = serializedValue;
                }
            }

            return settings;
        }

        private IDictionary<string, string> GetSettingsValuesFromDatabase()
        {
            var settingsValues =
                new Dictionary<string, string>();

            // Returns an empty dictionary instead of throwing, so every setting keeps its default.
            if (DatabaseConfiguration == null)
            {
                Log.Debug("Attempted to get settings from database before database was configured");
                return settingsValues;
            }

            if (!PersistenceSettings.AppDatabaseOnlineStatus.IsOnline)
            {
                Log.Debug("Attempted to get settings from database when database is offline");
                return settingsValues;
            }

            try
            {
                // The connection string comes from the shared configuration store, and the using
                // block disposes the reader even if reading fails.
                using (var reader = SqlHelper.ExecuteReader(DatabaseConfiguration.DbConnectionString, CommandType.Text, LoadAllCommandText))
                {
                    while (reader.Read())
                    {
                        var key = reader.GetString(0);
                        var value = reader.GetString(1);

                        settingsValues.Add(key, value);
                    }
                }
            }
            catch (SqlException e)
            {
                // A SqlException is logged and swallowed, and any rows read before it stay in the
                // returned dictionary.
                Log.Warning(e, "An error occurred in {TypeName}", GetType().Name);
            }

            return settingsValues;
        }

        private string ReplaceSchemaMarkup(string sqlCommand)
        {
            // Replaces every occurrence of each marker with the schema's current name; for a table
            // named AppSettings, $(TableName) becomes AppSettings.
            sqlCommand = sqlCommand.Replace("$(TableName)", TableSchema.TableName);
            sqlCommand = sqlCommand.Replace("$(KeyColumnName)", TableSchema.KeyColumnName);
            sqlCommand = sqlCommand.Replace("$(ValueColumnName)", TableSchema.ValueColumnName);

            return sqlCommand;
        }

        //Note, this method will only be called if one ore more settings are dirty
        //Settings that are not dirty are assumed to have been left with their default values
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            // Iterate through the settings to be stored
            // Only dirty settings are stored
            foreach (SettingsPropertyValue propVal in collection)
            {
                // Each dirty value is written by its own command, so a failure partway through
                // leaves the earlier settings saved.
                if (propVal.IsDirty) SetPropertyValue(propVal.Name, propVal.SerializedValue.ToString());
            }
        }

        private void SetPropertyValue(String key, String value)
        {
            if (string.IsNullOrEmpty(key))
                throw new ArgumentNullException("key");

            if (value == null)
                throw new ArgumentNullException("value");

            var keyParameter = new SqlParameter("@Key", key);
            var valueParameter = new SqlParameter("@Value", value);

            try
            {
                Log.Information("Saving application setting {SettingName} to database as {SettingValue}", key, value);

                // Runs the cached upsert command with the key and value parameters against the
                // shared connection string.
                SqlHelper.ExecuteNonQuery(DatabaseConfiguration.DbConnectionString, CommandType.Text, UpdateCommandText, keyParameter, valueParameter);
            }
            catch (SqlException e)
            {
                // Write failures are logged and then rethrown, so the caller sees them, whereas
                // read failures are swallowed.
                Log.Warning(e, "An error occurred in {TypeName}", GetType().Name);
                throw;
            }
        }

        /// <summary>
        /// Read on every access, so a configuration set after construction is used by later calls.
        /// </summary>
        private static DatabaseConfiguration DatabaseConfiguration => PersistenceSettings.DatabaseConfigurationStore.DatabaseConfiguration;
    }
}
