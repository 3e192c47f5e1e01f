/*
 * Rewrites a pipeline's loader column overrides when moving from V2016P1R06 to V2017P1R01,
 * changing the JSON in place. Upgrade acts only when the pipeline's Loader has one of the three
 * $type values in LoadersToUpgrade and has at least one override. It then builds a map from column
 * id to name, taken from the first step's input schema, and passes each override to
 * UpgradeColumnOverride. That method retypes the override's Options and replaces DisplayName and
 * DatabaseOptions with a Name object filled from the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P1R01
{
    public class LoaderNameOverrideUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var loader = json.ValueAs<JsonObject>("Loader");
            var loaderType = loader.ValueAs<string>("$type");

            // The $type must match one of the assembly-qualified strings exactly; any other loader
            // leaves the whole pipeline untouched.
            if (!LoadersToUpgrade.Contains(loaderType))
            {
                return;
            }

            var options = loader.ValueAs<JsonObject>("OverrideSettings")
                .ValueAs<JsonObject>("Options")
                .ValueAs<JsonArray>("$values");

            // An empty override list returns before GetDesiredColumnNames runs, so Steps is never
            // read for pipelines with no overrides.
            if (options.None())
            {
                return;
            }

            var desiredColumnNames = GetDesiredColumnNames(json);

            foreach (var columnOverride in options.Values<JsonObject>())
            {
                UpgradeColumnOverride(columnOverride, desiredColumnNames);
            }
        }


        private static void UpgradeColumnOverride(JsonObject columnOverride, IDictionary<string, ColumnName> desiredColumnNames)
        {
            var columnOverrideOptions = columnOverride.ValueAs<JsonObject>("Options");
            // Retyping happens before the early returns below, so every override of a matching
            // loader gets the new $type even when nothing else changes.
            columnOverrideOptions["$type"] = "ObmeDor.SerializationModel.SLoaderColumnUpdateOptions, ObmeDor.SerializationModel";

            // Only overrides carrying DisplayName or DatabaseOptions get a Name. Both fields are
            // removed together and their values are never read, because the new name comes solely
            // from the input schema.
            if (columnOverrideOptions["DisplayName"] == null && columnOverrideOptions["DatabaseOptions"] == null)
            {
                return;
            }

            columnOverrideOptions.Remove("DisplayName");
            columnOverrideOptions.Remove("DatabaseOptions");

            var columnId = columnOverride.ValueAs<string>("ColumnId");
            var columnName = desiredColumnNames.Get(columnId);

            // When the lookup yields nothing for this column, the old fields are already gone and
            // no Name is written.
            if (columnName == null)
            {
                return;
            }

            var newCaption = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDatabaseObjectName, ObmeDor.SerializationModel",
                ["Display"] = columnName.Display,
                ["ShouldUseDisplayForDatabase"] = columnName.ShouldUseDisplayForDatabase
            };

            // Database is written only when the display name is not used for the database.
            // Example: Display "Sales", Database "SALES_AMT" and flag false give $type plus all
            // three fields; with the flag true, Database is omitted.
            if (!columnName.ShouldUseDisplayForDatabase)
            {
                newCaption["Database"] = columnName.Database;
            }

            columnOverrideOptions["Name"] = newCaption;
        }


        /// <summary>
        /// First() reads only the first step's InputSchema, so Steps must hold at least one step,
        /// and ToDictionary needs every column id there to be distinct.
        /// </summary>
        private static IDictionary<string, ColumnName> GetDesiredColumnNames(JsonObject pipeline)
        {
            return pipeline.ValueAs<JsonObject>("Steps")
                .ValueAs<JsonArray>("$values")
                .Values<JsonObject>().First()
                .ValueAs<JsonObject>("InputSchema")
                .ValueAs<JsonObject>("Columns")
                .ValueAs<JsonArray>("$values")
                .Values<JsonObject>()
                .ToDictionary(GetColumnId, GetColumnName);
        }


        private static ColumnName GetColumnName(JsonObject column)
        {
            var columnName = column.ValueAs<JsonObject>("Name");
            return new ColumnName(
                columnName.ValueAs<string>("Display"),
                columnName.ValueAs<string>("Database"),
                columnName.ValueAs<bool>("ShouldUseDisplayForDatabase"));
        }


        /// <summary>
        /// Schema columns store the id as an object under Id.Value, whereas overrides hold ColumnId
        /// as a plain string; the two are matched as strings.
        /// </summary>
        private static string GetColumnId(JsonObject column)
        {
            return column.ValueAs<JsonObject>("Id").ValueAs<string>("Value");
        }


        /// <summary>
        /// Matches only the exact assembly-qualified SPipeline name.
        /// </summary>
        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
        }


        public Version FromVersion => PipelineResourceVersion.V2016P1R06;


        public Version ToVersion => PipelineResourceVersion.V2017P1R01;


        /// <summary>
        /// Loader types whose overrides are upgraded. Contains compares each entry by ordinal
        /// string equality against the full assembly-qualified $type.
        /// </summary>
        static readonly string[] LoadersToUpgrade =
        {
            "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel",
            "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel",
            "ObmeDor.SerializationModel.SFromDateSettingsLoader, ObmeDor.SerializationModel"
        };

        /// <summary>
        /// Immutable name triple that GetColumnName reads from a schema column's Name object.
        /// </summary>
        class ColumnName
        {
            public ColumnName(string display, string database, bool shouldUseDisplayForDatabase)
            {
                Display = display;
                Database = database;
                ShouldUseDisplayForDatabase = shouldUseDisplayForDatabase;
            }
            

            public string Display { get; }


            public string Database { get; }


            public bool ShouldUseDisplayForDatabase { get; }
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
    }
}
