/*
 * Moves column update options from the first step's column mappings into the loader's per-column
 * overrides, and copies them onto the step's input schema columns as well.
 * MoveFirstStepMappingsToLoaderOverride is the entry point. It builds two lookups: existing
 * overrides by column name, and input schema columns by id. It then walks the mapping options. For
 * each one it works out a source column name, finds or creates that column's override, and copies
 * the five update properties into both places. Documents with other loader types are left
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2014P0R80
{
    public class FirstStepMappingsToLoaderOverrideMover
    {
        internal void MoveFirstStepMappingsToLoaderOverride(JsonObject json)
        {
            var loader = GetLoader(json);
            // Only the query, table and date settings loader types carry override settings; for
            // any other loader the document is left as it is.
            if (!IsLoaderWithOverrides(loader))
            {
                return;
            }
            var loaderOverrides = loader.ValueAs<JsonObject>("OverrideSettings").ValueAs<JsonObject>("Options")
                .ValueAs<JsonArray>("$values");
            // ToDictionary throws on a duplicate or null ColumnName, so each existing override
            // needs a distinct name. Overrides created below are added here too, so later mappings
            // reuse them.
            var overrideLookup = loaderOverrides.Values<JsonObject>().ToDictionary(o => o.ValueAs<string>("ColumnName"));
            // Only the first step's mappings are moved; First throws if the Steps array is empty.
            var firstStep = GetInitialStep(json);
            var inputSchemaColumns = GetInputSchemaColumns(firstStep);
            // Keyed by Id.Value, the same id form the mappings carry in ColumnId.Value, so a
            // mapping finds its schema column directly.
            var inputSchemaLookup = inputSchemaColumns.Values<JsonObject>().ToDictionary(o => o.ValueAs<JsonObject>("Id").ValueAs<string>("Value"));
            var columnMappingOptions = firstStep.ValueAs<JsonObject>("ColumnMapping").ValueAs<JsonObject>("Options").ValueAs<JsonArray>("$values");
            // By default a mapping's column id is used as-is as the override's ColumnName.
            Func<string, string> getSourceColumnName = s => s;
            // For a date settings loader the name comes from the input schema instead. A mapping
            // with ColumnId "c1" whose schema column has Name.Database "OrderDate" is merged into
            // the override named "OrderDate".
            if (IsDateLoader(loader))
            {
                getSourceColumnName = columnId => GuessDateColumnSourceName(columnId, inputSchemaLookup);
            }
            var columnMappingOptionsList = (List<object>) columnMappingOptions;
            foreach (JsonObject mapping in columnMappingOptionsList)
            {
                var mappingOptions = mapping.ValueAs<JsonObject>("Options");
                // Mappings whose five update properties are all null have nothing to move and are
                // skipped.
                if (HasNonNullUpdateOptions(mappingOptions))
                {
                    var columnId = mapping.ValueAs<JsonObject>("ColumnId").ValueAs<string>("Value");
                    var sourceColumnName= getSourceColumnName(columnId);
                    var loaderOverride = overrideLookup.Get(sourceColumnName);
                    // This column has no override yet. Create one, register it in the lookup so a
                    // second mapping to the same column merges into it, and append it to the
                    // loader's overrides array.
                    if (loaderOverride == null)
                    {
                        loaderOverride = CreateLoaderOverride(sourceColumnName);
                        overrideLookup.Add(sourceColumnName, loaderOverride);
                        loaderOverrides.Add(loaderOverride);
                    }
                    // Null when no schema column has this id; the merge then updates only the
                    // loader override.
                    var inputSchemaEntry = inputSchemaLookup.Get(columnId);
                    MergeUpdateOptionsAndUpdateInputSchema(mappingOptions, loaderOverride.ValueAs<JsonObject>("Options"), inputSchemaEntry);
                }
            }
            // Runs after the loop, so every mapping option is removed, including those skipped for
            // having no update values.
            columnMappingOptionsList.Clear();
        }

        /// <summary>
        /// Falls back to the column id itself when the id has no input schema entry.
        /// </summary>
        private static string GuessDateColumnSourceName(string columnId, IDictionary<string, JsonObject> inputSchemaLookup)
        {
            var inputSchemaEntry = inputSchemaLookup.Get(columnId);
            if (inputSchemaEntry == null)
            {
                return columnId;
            }
            return inputSchemaEntry.ValueAs<JsonObject>("Name").ValueAs<string>("Database");
        }

        private static JsonArray GetInputSchemaColumns(JsonObject step)
        {
            return step.ValueAs<JsonObject>("InputSchema").ValueAs<JsonObject>("Columns")
                .ValueAs<JsonArray>("$values");
        }

        /// <summary>
        /// The five update properties that are moved; both the emptiness check and the merge walk
        /// this same list.
        /// </summary>
        private readonly string[] _properties = {
                "DisplayName",
                "DatabaseName",
                "ShouldUseDisplayForDatabase",
                "DataType",
                "Description"
            };

        private bool HasNonNullUpdateOptions(JsonObject mappingOptions)
        {
            return _properties.Any(p => mappingOptions[p] != null);
        }

        private void MergeUpdateOptionsAndUpdateInputSchema(JsonObject mappingOverride, JsonObject loaderOverride,
            JsonObject inputSchemaColumn)
        {
            _properties.ForEach(p =>
            {
                OverwriteOptionIfExists(loaderOverride, mappingOverride, p);
                UpdateInputSchema(mappingOverride, inputSchemaColumn, p);
            });
        }

        /// <summary>
        /// Description and DataType are set on the schema column itself. The others go into its
        /// Name object, with DisplayName written as Display, DatabaseName as Database, and
        /// ShouldUseDisplayForDatabase under its own name.
        /// </summary>
        private static void UpdateInputSchema(JsonObject mappingOverride, JsonObject inputSchemaColumn, string propertyName)
        {
            if (inputSchemaColumn == null)
            {
                return;
            }
            var updatedValue = mappingOverride[propertyName];
            if (updatedValue == null)
            {
                return;
            }
            // Each destination gets its own clone, so the loader override and the schema column
            // never share one object. Dropping $id keeps the clone from repeating the original's
            // reference id.
            var clonedUpdatedValue = JsonObject.DeepCloneObject(updatedValue);
            ClearIdIfRequired(clonedUpdatedValue);

            if (propertyName == "Description" || propertyName == "DataType")
            {
                inputSchemaColumn[propertyName] = clonedUpdatedValue;
                return;
            }

            var schemaPropertyName = propertyName;
            switch (propertyName)
            {
                case "DisplayName":
                    schemaPropertyName = "Display";
                    break;
                case "DatabaseName":
                    schemaPropertyName = "Database";
                    break;
            }
            var inputSchemaColumnName = inputSchemaColumn.ValueAs<JsonObject>("Name");
            inputSchemaColumnName[schemaPropertyName] = clonedUpdatedValue;
        }

        private static void OverwriteOptionIfExists(JsonObject loaderOverride, JsonObject mappingOverride, string propertyName)
        {
            var updatedValue = mappingOverride[propertyName];
            if (updatedValue == null)
            {
                return;
            }
            var clonedUpdatedValue = JsonObject.DeepCloneObject(updatedValue);
            ClearIdIfRequired(clonedUpdatedValue);
            loaderOverride[propertyName] = clonedUpdatedValue;
        }

        /// <summary>
        /// Only object values carry $id; strings, booleans and other scalars pass through
        /// untouched.
        /// </summary>
        private static void ClearIdIfRequired(object token)
        {
            (token as JsonObject)?.Remove("$id");
        }

        /// <summary>
        /// The new override starts with the source column name and an empty, typed options object,
        /// which the merge then fills.
        /// </summary>
        private static JsonObject CreateLoaderOverride(string sourceColumnName)
        {
            var loaderOverride = new JsonObject();
            loaderOverride.Add("$type", "ObmeDor.SerializationModel.SLoaderOverride, ObmeDor.SerializationModel");
            loaderOverride["ColumnName"] = sourceColumnName;
            loaderOverride["Options"] = CreateColumnUpdateOption();
            return loaderOverride;
        }

        private static JsonObject CreateColumnUpdateOption()
        {
            var columnUpdateOption = new JsonObject();
            columnUpdateOption.Add("$type", "ObmeDor.SerializationModel.SColumnUpdateOptions, ObmeDor.SerializationModel");
            return columnUpdateOption;
        }

        private static bool IsLoaderWithOverrides(JsonObject loader)
        {
            var loaderType = loader.ValueAs<string>("$type");
            return loaderType == "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel" ||
                   loaderType == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel" ||
                   loaderType == "ObmeDor.SerializationModel.SFromDateSettingsLoader, ObmeDor.SerializationModel";
        }

        private static bool IsDateLoader(JsonObject loader)
        {
            var loaderType = loader.ValueAs<string>("$type");
            return loaderType == "ObmeDor.SerializationModel.SFromDateSettingsLoader, ObmeDor.SerializationModel";
        }

        private static JsonObject GetLoader(JsonObject json)
        {
            return json.ValueAs<JsonObject>("Loader");
        }

        private static JsonObject GetInitialStep(JsonObject json)
        {
            var steps = json.ValueAs<JsonObject>("Steps").ValueAs<JsonArray>("$values");
            return steps.Values<JsonObject>().First();
        }
    }
}
