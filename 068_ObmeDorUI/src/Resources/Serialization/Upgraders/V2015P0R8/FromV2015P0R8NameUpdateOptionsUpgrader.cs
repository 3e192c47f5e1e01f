/*
 * Moves a serialized pipeline JSON tree from the V2015P0R8 layout to V2015P0R9 by replacing the
 * per-column "DatabaseName" and "ShouldUseDisplayForDatabase" option fields with a
 * "DatabaseOptions" object. Upgrade first maps the loader's source schema from column ids to names
 * and rewrites the loader's override options against it. It then maps each step's input schema the
 * same way and rewrites each settings block the step carries. Every path ends in UpgradeOptions,
 * which lays the option's own values over the column's previous name and writes "DatabaseOptions"
 * only when the effective database naming changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R8
{
	public class FromV2015P0R8NameUpdateOptionsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => LegacyModellerVersion.V2015P0R8;

        public Version ToVersion => LegacyModellerVersion.V2015P0R9;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The loader goes first, and its source schema is used only for the loader's own
            // options; steps use their own input schemas.
            var loader = GetLoader(json);
            var sourceSchema = GetLoaderSourceSchema(loader);
            UpgradeLoader(loader, sourceSchema);

            // "Steps" and its "$values" array are required. Each step is upgraded on its own, with
            // nothing shared between steps.
            foreach (var step in json.ValueAs<JsonObject>(nameof(SPipeline.Steps)).ValueAs<JsonArray>("$values").Values<JsonObject>())
            {
                UpgradeStep(step);
            }
        }

        private static void UpgradeStep(JsonObject step)
        {
            // "InputSchema" is required on every step. Each settings block below is optional, and
            // a step that has several gets each of them upgraded against the same input map.
            var inputPipelineSchema = GetColumnObjectNamesFromPipelineTableSchema(step.ValueAs<JsonObject>(nameof(SStep.InputSchema)));

            var mappingSettings = step.SafeValueAs<JsonObject>("ColumnMapping");
            if (mappingSettings != null)
            {
                UpgradeMappingSettings(mappingSettings, inputPipelineSchema);
            }

            var unionSettings = step.SafeValueAs<JsonObject>("UnionSettings");
            if (unionSettings != null)
            {
                UpgradeUnionSettings(unionSettings, inputPipelineSchema);
            }

            var sqlSettings = step.SafeValueAs<JsonObject>("SqlStatementSettings");
            if (sqlSettings != null)
            {
                UpgradeSqlSettings(sqlSettings, inputPipelineSchema);
            }

            var unpivotSettings = step.SafeValueAs<JsonObject>("UnpivotSettings");
            if (unpivotSettings != null)
            {
                UpgradeUnpivotSettings(unpivotSettings, inputPipelineSchema);
            }

            var aggregateSettings = step.SafeValueAs<JsonObject>("AggregateSettings");
            if (aggregateSettings != null)
            {
                UpgradeAggregateSettings(aggregateSettings, inputPipelineSchema);
            }
        }

        private static void UpgradeAggregateSettings(JsonObject aggregateSettings, IReadOnlyDictionary<ColumnId, DbObjName> schema)
        {
            // The indexer below throws KeyNotFoundException when an aggregation's column id is not
            // in the input schema, unlike UpgradeColumnMapping, which skips such ids.
            var columnAggregations = (List<object>)aggregateSettings.ValueAs<JsonObject>(nameof(SAggregateSettings.Aggregations)).ValueAs<JsonArray>("$values");

            foreach (JsonObject columnAggregation in columnAggregations)
            {
                var columnId = new ColumnId(columnAggregation.ValueAs<JsonObject>("ColumnId").ValueAs<string>("Value"));
                var prevName = schema[columnId];

                UpgradeColumnSettingOptions(columnAggregation, prevName);
            }
        }

        private static void UpgradeUnpivotSettings(JsonObject unpivotSettings, IReadOnlyDictionary<ColumnId, DbObjName> schema)
        {
            // Pass-through settings use the same strict indexer lookup as aggregations, so each id
            // must exist in the input schema.
            var passThroughColumnSettings = (List<object>)unpivotSettings.ValueAs<JsonObject>(nameof(SUnpivotSettings.PassThroughColumnSettings)).ValueAs<JsonArray>("$values");

            foreach (JsonObject unpivotPassThroughSetting in passThroughColumnSettings)
            {
                var columnId = new ColumnId(unpivotPassThroughSetting.ValueAs<JsonObject>("ColumnId").ValueAs<string>("Value"));
                var prevName = schema[columnId];

                UpgradeColumnSettingOptions(unpivotPassThroughSetting, prevName);
            }
        }

        private static void UpgradeUnionSettings(JsonObject unionSettings, IReadOnlyDictionary<ColumnId, DbObjName> schema)
        {
            var unionMappings = (List<object>)unionSettings.ValueAs<JsonObject>("Mappings").ValueAs<JsonArray>("$values");

            foreach (JsonObject unionMapping in unionMappings)
            {
                // Mappings of the side-only type are left untouched; only the other mappings are
                // read for "InColumnId".
                if (unionMapping.ValueAs<string>("$type") == "ObmeDor.SerializationModel.SUnionSideOnlyUnionMapping, ObmeDor.SerializationModel")
                {
                    continue;
                }

                var columnId = new ColumnId(unionMapping.ValueAs<JsonObject>("InColumnId").ValueAs<string>("Value"));
                var prevName = schema[columnId];

                UpgradeColumnSettingOptions(unionMapping, prevName);
            }
        }

        private static void UpgradeSqlSettings(JsonObject sqlSettings, IReadOnlyDictionary<ColumnId, DbObjName> inputSchema)
        {
            // SQL column options are matched against the statement's "OutputSchema" when present,
            // otherwise against the step's input schema.
            var outputSchemaObj = sqlSettings.SafeValueAs<JsonObject>("OutputSchema");
            var outputSchema = outputSchemaObj != null
                ? GetColumnObjectNamesFromPipelineTableSchema(outputSchemaObj)
                : inputSchema;

            var sqlColumnOptions = sqlSettings.ValueAs<JsonObject>(nameof(SSqlStatementSettings.ColumnOptions));
            var columnOptions = sqlColumnOptions.ValueAs<JsonArray>("$values");

            foreach (JsonObject columnOption in columnOptions.Values<JsonObject>())
            {
                UpgradeColumnMapping(outputSchema, columnOption);
            }
        }

        private static void UpgradeMappingSettings(JsonObject columnMapping, IReadOnlyDictionary<ColumnId, DbObjName> schema)
        {
            var columnSettings = columnMapping.ValueAs<JsonObject>("Options");
            var columnOptions = columnSettings.ValueAs<JsonArray>("$values");

            foreach (JsonObject columnOption in columnOptions.Values<JsonObject>())
            {
                UpgradeColumnMapping(schema, columnOption);
            }
        }

        private static void UpgradeColumnMapping(IReadOnlyDictionary<ColumnId, DbObjName> schema, JsonObject mapping)
        {
            var columnId = new ColumnId(mapping.ValueAs<JsonObject>("ColumnId").ValueAs<string>("Value"));

            // When Get yields null the option keeps its old "DatabaseName" and
            // "ShouldUseDisplayForDatabase" fields, because UpgradeColumnSettingOptions is never
            // reached.
            var prevName = schema.Get(columnId);
            if (prevName == null)
            {
                return;
            }

            UpgradeColumnSettingOptions(mapping, prevName);
        }

        private static void UpgradeColumnSettingOptions(JsonObject columnSetting, DbObjName prevName)
        {
            UpgradeOptions(columnSetting.ValueAs<JsonObject>("Options"), prevName);
        }

        private static void UpgradeLoader(JsonObject loader, IReadOnlyDictionary<ColumnId, DbObjName> sourceSchema)
        {
            // A loader without "OverrideSettings" needs no change.
            var overrideSettings = loader.SafeValueAs<JsonObject>("OverrideSettings");

            if (overrideSettings == null)
            {
                return;
            }

            var columnOptions = overrideSettings.ValueAs<JsonObject>("Options");
            var options = columnOptions.ValueAs<JsonArray>("$values");

            foreach (var option in options.Values<JsonObject>())
            {
                var sourceColumnName = option.ValueAs<string>("ColumnName");

                // Matches on the effective database name, so a display-driven column matches by
                // its display name. OrderByDescending on a bool puts true first. With ColumnName
                // "Amount" and entries {"Amt" → db "Amount"} and {"Amount" → db "Amount"}, the
                // second comes first because its key also equals the name.
                var sourceColumns = sourceSchema
                    .Where(c => (string)c.Value.Database == sourceColumnName)
                    .OrderByDescending(c => (string)c.Key == sourceColumnName)
                    .ToList();

                // With no matching source column the option is skipped and keeps its old fields.
                if (sourceColumns.None())
                {
                    continue;
                }

                var sourceColumn = sourceColumns.First();
                var prevName = sourceColumn.Value;

                UpgradeOptions(option.ValueAs<JsonObject>("Options"), prevName);
            }
        }

        /// <summary>
        /// Any field the option sets overrides the matching part of the previous name. For example,
        /// prevName (Display "Sales", db "sales", flag true) with only
        /// "ShouldUseDisplayForDatabase": false gives new name (Sales, sales, false).
        /// </summary>
        private static void UpgradeOptions(JsonObject options, DbObjName prevName)
        {
            var prevDisplayName = options.SafeValueAs<string>("DisplayName");
            var prevDatabaseName = options.SafeValueAs<string>("DatabaseName");
            var prevShouldUseDisplayForDatabase = options.SafeValueAs<bool?>("ShouldUseDisplayForDatabase");

            // "DisplayName" is only read here. Unlike the other two fields it stays in the options
            // afterwards.
            var displayName = new DisplayName(prevDisplayName ?? (string)prevName.Display);
            var databaseName = new DatabaseName(prevDatabaseName ?? (string)prevName.Database);
            var shouldUseDisplayForDatabase = prevShouldUseDisplayForDatabase ?? prevName.ShouldUseDisplayForDatabase;

            var upgradedName = new DbObjName(displayName, databaseName, shouldUseDisplayForDatabase);

            UpgradeColumnUpdateOptions(options, prevName, upgradedName);
        }

        private static void UpgradeColumnUpdateOptions(JsonObject options, DbObjName prevName, DbObjName newName)
        {
            // When the flag flips to true, "DatabaseOptions" carries no name, because the database
            // follows the display name. When it flips to false, it carries the now-fixed database
            // name. With an unchanged true flag nothing is written.
            if (newName.ShouldUseDisplayForDatabase != prevName.ShouldUseDisplayForDatabase)
            {
                if (newName.ShouldUseDisplayForDatabase)
                {
                    options["DatabaseOptions"] = CreateSDatabaseNameUpdateOptions(databaseName: null);
                }
                else
                {
                    options["DatabaseOptions"] = CreateSDatabaseNameUpdateOptions(newName.Database);
                }
            }
            else if (newName.Database != prevName.Database && !newName.ShouldUseDisplayForDatabase)
            {
                options["DatabaseOptions"] = CreateSDatabaseNameUpdateOptions(newName.Database);
            }

            // The two legacy fields are removed in every case, even when no "DatabaseOptions" was
            // written.
            options.Remove("DatabaseName");
            options.Remove("ShouldUseDisplayForDatabase");
        }

        private static JsonObject CreateSDatabaseNameUpdateOptions(DatabaseName databaseName)
        {
            // The "$type" entry names the serialization class of the new options object.
            var json = new JsonObject
            {
                { "$type", "ObmeDor.SerializationModel.SDatabaseNameUpdateOptions, ObmeDor.SerializationModel" }
            };

            // A null name leaves out the "DatabaseName" key entirely; the display-driven case
            // relies on this.
            if (databaseName != null)
            {
                json["DatabaseName"] = databaseName.Value;
            }

            return json;
        }

        /// <summary>
        /// Returns an empty map when "SourceSchema" is absent, so every loader override option then
        /// finds no match and is skipped.
        /// </summary>
        private static IReadOnlyDictionary<ColumnId, DbObjName> GetLoaderSourceSchema(JsonObject loader)
        {
            var sourceSchema = loader.SafeValueAs<JsonObject>("SourceSchema");

            if (sourceSchema == null)
            {
                return new Dictionary<ColumnId, DbObjName>();
            }

            // The data-source loaders store a source-table schema (ColumnName/Caption); all other
            // loaders store a pipeline-table schema.
            if (LoaderStoresSourceTableSchema(loader))
            {
                return GetColumnObjectNamesFromSourceTableSchema(sourceSchema);
            }

            return GetColumnObjectNamesFromPipelineTableSchema(sourceSchema);
        }

        /// <summary>
        /// Keys come from each column's "Id.Value". ToDictionary throws ArgumentException if two
        /// columns share an id.
        /// </summary>
        private static IReadOnlyDictionary<ColumnId, DbObjName> GetColumnObjectNamesFromPipelineTableSchema(JsonObject pipelineTableSchema)
        {
            return pipelineTableSchema
                .ValueAs<JsonObject>("Columns")
                .ValueAs<JsonArray>("$values")
                .Values<JsonObject>()
                .ToDictionary(
                    c => new ColumnId(c.ValueAs<JsonObject>(nameof(SColumn.Id)).ValueAs<string>("Value")),
                    CreateObjectNameFromColumn
                );
        }

        private static DbObjName CreateObjectNameFromColumn(JsonObject column)
        {
            // All three name parts are required in the column's "Name" object.
            var shouldUseDisplayForDatabase = column.ValueAs<JsonObject>(nameof(SColumn.Name)).ValueAs<bool>("ShouldUseDisplayForDatabase");
            var display = column.ValueAs<JsonObject>(nameof(SColumn.Name)).ValueAs<string>("Display");
            var database = column.ValueAs<JsonObject>(nameof(SColumn.Name)).ValueAs<string>("Database");

            var displayName = new DisplayName(display);
            var databaseName = new DatabaseName(database);

            return new DbObjName(displayName, databaseName, shouldUseDisplayForDatabase);
        }

        private static IReadOnlyDictionary<ColumnId, DbObjName> GetColumnObjectNamesFromSourceTableSchema(JsonObject sourceTableSchema)
        {
            // Source columns have no separate id, so "ColumnName" serves as the key.
            var objNames = sourceTableSchema
                .ValueAs<JsonObject>("Columns")
                .ValueAs<JsonArray>("$values")
                .Values<JsonObject>()
                .ToDictionary(
                    c => new ColumnId(c.ValueAs<string>("ColumnName")),
                    CreateObjectNameFromSourceColumn
                );

            // Adding the timestamp after the columns keeps an existing "Pelvazo_Timestamp" column
            // as it was read.
            AddTimestampIfRequired(objNames);

            return objNames;
        }

        private static void AddTimestampIfRequired(Dictionary<ColumnId, DbObjName> objNames)
        {
            var timestampId = new ColumnId("Pelvazo_Timestamp");
            if (!objNames.ContainsKey(timestampId))
            {
                // Being display-driven, this entry's Database resolves to "Pelvazo_Timestamp"
                // despite the null database, so a loader option with that column name can match
                // it.
                objNames.Add(timestampId, new DbObjName(new DisplayName("Pelvazo_Timestamp"), database: null, shouldUseDisplayForDatabase: true));
            }
        }

        /// <summary>
        /// With ColumnName "cust_id" and Caption "Customer", the result is display "Customer",
        /// database "cust_id", flag false. Without a caption it is display "cust_id" and flag true,
        /// so Database still resolves to "cust_id".
        /// </summary>
        private static DbObjName CreateObjectNameFromSourceColumn(JsonObject sourceColumn)
        {
            var columnName = sourceColumn.ValueAs<string>("ColumnName");
            var caption = sourceColumn.SafeValueAs<string>("Caption");
            var displayName = new DisplayName(caption ?? columnName);
            var databaseName = new DatabaseName(columnName);
            var shouldUseDisplayForDatabase = caption == null;

            return new DbObjName(displayName, databaseName, shouldUseDisplayForDatabase);
        }

        private static bool LoaderStoresSourceTableSchema(JsonObject loader)
        {
            // "$type" is required on the loader and is compared as a full assembly-qualified name.
            var qualifier = loader.ValueAs<string>("$type");

            return qualifier == "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel"
                   || qualifier == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel";
        }

        private static JsonObject GetLoader(JsonObject json)
        {
            return json.ValueAs<JsonObject>(nameof(SPipeline.Loader));
        }

        /// <summary>
        /// Only serialized SPipeline objects are handled; their steps and loader are reached from
        /// the pipeline root.
        /// </summary>
        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The upgrade is one-way; asking for a downgrade throws NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Separate wrapper types keep ids, display names and database names from being passed in
        /// each other's place.
        /// </summary>
        private class ColumnId : Pelvazo.Primitives.TypedString
        {
            public ColumnId(string value)
                : base(value)
            {
            }
        }

        /// <summary>
        /// Holds a column's name as it stood before the upgrade, or as rebuilt from option
        /// overrides.
        /// </summary>
        private class DbObjName
        {
            private readonly DatabaseName _databaseName;

            public DbObjName(DisplayName display, DatabaseName database, bool shouldUseDisplayForDatabase)
            {
                _databaseName = database;
                Display = display;
                ShouldUseDisplayForDatabase = shouldUseDisplayForDatabase;
            }

            public DisplayName Display { get; set; }

            /// <summary>
            /// While ShouldUseDisplayForDatabase is true the stored database name is ignored. For
            /// example, Display "Sales" with stored "sales_tbl" returns "Sales".
            /// </summary>
            public DatabaseName Database
            {
                get
                {
                    if (!ShouldUseDisplayForDatabase)
                    {
                        return _databaseName;
                    }

                    return new DatabaseName((string)Display);
                }
            }

            /// <summary>
            /// Because the flag is settable, Database can change between reads of the same object.
            /// </summary>
            public bool ShouldUseDisplayForDatabase { get; set; }
        }

        private class DisplayName : Pelvazo.Primitives.TypedString
        {
            public DisplayName(string value)
                : base(value)
            {
            }
        }

        private class DatabaseName : Pelvazo.Primitives.TypedString
        {
            public DatabaseName(string value)
                : base(value)
            {
            }
        }
    }
}
