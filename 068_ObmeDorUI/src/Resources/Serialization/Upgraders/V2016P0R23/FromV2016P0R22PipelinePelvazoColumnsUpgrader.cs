/*
 * Renames the reserved column ids Pelvazo_Timestamp, Pelvazo_CreatedTime, Pelvazo_DataSource and
 * Pelvazo_SourceTable in a serialized SPipeline during the R22 to R23 step. Each maps to a new id
 * that adds a fixed suffix. Upgrade reads the loader's $type and picks one of four treatments, and
 * any other loader leaves the JSON as it is. Every treatment first walks the whole pipeline
 * rewriting SColumnId objects, then fixes places that hold ids as plain strings. The query loader
 * also renames matching source columns and unmaps them in the first step, and the table loader
 * drops old ids from the selection; both log the ids affected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.UI.Localization;
using Pelvazo.Serialization;
using Pelvazo.Text;
using Pelvazo.Utilities;

// ReSharper disable once CheckNamespace

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R23
{
    public class FromV2016P0R22PipelinePelvazoColumnsUpgrader
        :IJObjectUpgrader
    {
        private const string OldPelvazoTimestampId = "Pelvazo_Timestamp";
        private const string OldPelvazoCreatedTimeId = "Pelvazo_CreatedTime";
        private const string OldPelvazoDatasourceId = "Pelvazo_DataSource";
        private const string OldPelvazoSourceTableId = "Pelvazo_SourceTable";
        private const string NewPelvazoTimestampId = "Pelvazo_Timestamp E5F88284-8623-4C5D-B28A-7E6129346AFE";
        private const string NewPelvazoCreatedTimeId = "Pelvazo_CreatedTime 8449F7B2-5CA5-4D1D-8DA5-BFEBFB1C5AE3";
        private const string NewPelvazoDatasourceId = "Pelvazo_DataSource 4CC562CB-6882-4E37-A596-F00AB8821E97";
        private const string NewPelvazoSourceTableId = "Pelvazo_SourceTable 30339DED-6CBF-46CB-B208-FB8D5B154B13";

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The Loader must be present. Its $type string decides which mappings and which
            // follow-up steps apply.
            JsonObject loaderToken = json.ValueAs<JsonObject>("Loader");
            string loaderTypeProperties = loaderToken.ValueAs<string>("$type");
            const string DataSourceTableLoaderType =
                "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel";
            const string DataSourceQueryLoaderType =
                "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel";
            const string PipelineLoaderType =
                "ObmeDor.SerializationModel.SFromPipelineLoader, ObmeDor.SerializationModel";
            const string DateSettingsLoaderType =
                "ObmeDor.SerializationModel.SFromDateSettingsLoader, ObmeDor.SerializationModel";

            if (loaderTypeProperties == DataSourceTableLoaderType)
            {
                // Table loader: all four ids are renamed. The recursive walk only touches
                // SColumnId objects, so override ColumnIds are handled by the next call and the
                // plain-string selection by the one after.
                UpgradeColumnIdRecursive(json, AllPelvazoColumnIdMappings);
                UpgradeColumnIdsInLoaderOverride(loaderToken, AllPelvazoColumnIdMappings);
                // Old ids are removed from the column selection instead of renamed. The dropped
                // ids are returned so the log can name the columns that are now deselected.
                IReadOnlyList<string> updatedSourceColumnIds = RemoveOldColumnsFromColumnSelection(loaderToken, AllPelvazoColumnIdMappings);
                if (updatedSourceColumnIds.Any())
                {
                    logger.Log(new UpgradeMessage(UpgradeMessageText.FromV2016P0R22ColumnsDeselected.FormatWith(updatedSourceColumnIds.Join(", ", c => c.SurroundWith("\"")))));
                }
            }
            else if (loaderTypeProperties == DataSourceQueryLoaderType)
            {
                // Query loader: only the two time columns are renamed. Order matters here, because
                // the overrides and first-step columns added below come after the rename passes
                // and so keep the old ids instead of being rewritten.
                UpgradeColumnIdRecursive(json, TimestampColumnIdMappings);
                UpgradeColumnIdsInLoaderOverride(loaderToken, TimestampColumnIdMappings);
                // Source schema columns whose names match an old time id get a renamed display
                // name and are unmapped in the first step. When none match, nothing further
                // happens and nothing is logged.
                Dictionary<string, string> newNameLookup = GenerateNewNamesForOldColumnsThatWillUnmapped(loaderToken, TimestampColumnIdMappings);
                if (newNameLookup.Any())
                {
                    AddNameOverrideForOldColumnIds(loaderToken, newNameLookup);
                    UnmapOldColumnsInFirstStep(json, newNameLookup);
                    logger.Log(new UpgradeMessage(
                        UpgradeMessageText.FromV2016P0R22ColumnsRenamedAndUnmapped.FormatWith(
                        newNameLookup.Keys.Join(", ", c => c.SurroundWith("\"")))));
                }

            }
            else if (loaderTypeProperties == PipelineLoaderType)
            {
                // Pipeline loader: all four ids are renamed, and selected ids are mapped to their
                // new form rather than removed.
                UpgradeColumnIdRecursive(json, AllPelvazoColumnIdMappings);
                UpdateColumnIdsInColumnSelection(loaderToken, AllPelvazoColumnIdMappings);
            }
            else if (loaderTypeProperties == DateSettingsLoaderType) 
            {
                // Date settings loader: only the time columns are renamed, in column ids and
                // overrides. The column selection is left alone.
                UpgradeColumnIdRecursive(json, TimestampColumnIdMappings);
                UpgradeColumnIdsInLoaderOverride(loaderToken, TimestampColumnIdMappings);
            }
        }

        /// <summary>
        /// For example, a source column "Pelvazo_Timestamp" maps to "Pelvazo_Timestamp (Source,
        /// renamed during upgrade)". Names that are not in nameMappings are skipped. An empty
        /// result means nothing gets renamed.
        /// </summary>
        private static Dictionary<string, string> GenerateNewNamesForOldColumnsThatWillUnmapped(JsonObject loaderToken,
            IReadOnlyDictionary<string, string> nameMappings)
        {
            //if a column in the SourceSchema matches the name of a column in the id mapping, generate a new name for it
            return loaderToken.ValueAs<JsonObject>("SourceSchema")
                .ValueAs<JsonObject>("Columns")
                .ValueAs<JsonArray>("$values").Values<JsonObject>()
                .Select(j => j.ValueAs<string>("ColumnName"))
                .ToList()
                .Where(nameMappings.ContainsKey)
                .ToList()
                .ToDictionarySafe(c => c, c => c + " (Source, renamed during upgrade)");
        }

        /// <summary>
        /// Uses the first entry in Steps, and First throws if the pipeline has no steps. For each
        /// entry, for example Pelvazo_Timestamp, a DateTime column with the old id and the renamed
        /// name is added to the step's input schema, and that old id is added to its unmapped ids.
        /// </summary>
        private static void UnmapOldColumnsInFirstStep(JsonObject json,
            Dictionary<string, string> newNameLookup)
        {
            JsonObject firstStep = json.ValueAs<JsonObject>("Steps").ValueAs<JsonArray>("$values").Values<JsonObject>().First();
            JsonArray inputColumns = firstStep.ValueAs<JsonObject>("InputSchema").ValueAs<JsonObject>("Columns").ValueAs<JsonArray>("$values");
            JsonArray unmappedColumnIds = firstStep.ValueAs<JsonObject>("Unmap").ValueAs<JsonObject>("UnmappedColumnIds").ValueAs<JsonArray>("$values");

            foreach (KeyValuePair<string, string> pair in newNameLookup)
            {
                inputColumns.Add(CreateColumn(pair.Key, pair.Value, CreateDateTimeDataType()));
                unmappedColumnIds.Add(CreateSColumnId(pair.Key));
            }
        }

        /// <summary>
        /// Builds an SColumn whose Id is an SColumnId object. Loader overrides differ here, because
        /// they store ColumnId as a plain string.
        /// </summary>
        private static JsonObject CreateColumn(string columnId, string columnName, JsonObject sDataType)
        {
            var column = CreateJsonObject("ObmeDor.SerializationModel.SColumn");
            column["Id"] = CreateSColumnId(columnId);
            column["Name"] = CreateSDatabaseObjectName(columnName);
            column["DataType"] = sDataType;
            return column;
        }
        
        /// <summary>
        /// Display and Database both get the same name, with ShouldUseDisplayForDatabase set to
        /// true.
        /// </summary>
        private static JsonObject CreateSDatabaseObjectName(string columnName)
        {
            var sDatabaseObjectName = CreateJsonObject("ObmeDor.SerializationModel.SDatabaseObjectName");
            sDatabaseObjectName["Display"] = columnName;
            sDatabaseObjectName["Database"] = columnName;
            sDatabaseObjectName["ShouldUseDisplayForDatabase"] = true;
            return sDatabaseObjectName;
        }

        /// <summary>
        /// Every column added by this upgrade gets this DateTime type with Length 0.
        /// </summary>
        private static JsonObject CreateDateTimeDataType()
        {
            var sDataType = CreateJsonObject("ObmeDor.SerializationModel.SDataType");
            sDataType["PrimitiveType"] = "DateTime";
            sDataType["Length"] = 0;
            return sDataType;
        }

        private static JsonObject CreateSColumnId(string columnIdValue)
        {
            var sColumnIdObject = CreateJsonObject("ObmeDor.SerializationModel.SColumnId");
            sColumnIdObject["Value"] = columnIdValue;
            return sColumnIdObject;
        }

        /// <summary>
        /// Takes the bare type name and appends the assembly part. For example,
        /// "ObmeDor.SerializationModel.SColumnId" yields exactly the $type string that UpgradeNode
        /// compares against.
        /// </summary>
        private static JsonObject CreateJsonObject(string jsonType)
        {
            var jObject = new JsonObject();
            jObject.Add("$type", jsonType + ", ObmeDor.SerializationModel");
            return jObject;
        }

        /// <summary>
        /// Appends one SLoaderOverride per renamed source column, with the old id as a plain
        /// ColumnId and the new name as DisplayName. Pelvazo_Timestamp, for example, gets
        /// "Pelvazo_Timestamp (Source, renamed during upgrade)".
        /// </summary>
        private static void AddNameOverrideForOldColumnIds(JsonObject loaderToken, IDictionary<string, string> oldColumnsFound)
        {
            JsonArray columnOptions = loaderToken.ValueAs<JsonObject>("OverrideSettings").ValueAs<JsonObject>("Options").ValueAs<JsonArray>("$values");
            foreach (string columnId in oldColumnsFound.Keys)
            {
                JsonObject columnOptionsJObject = CreateJsonObject("ObmeDor.SerializationModel.SColumnUpdateOptions");
                columnOptionsJObject["DisplayName"] = oldColumnsFound[columnId];

                JsonObject loaderOverrideJObject = CreateJsonObject("ObmeDor.SerializationModel.SLoaderOverride");
                loaderOverrideJObject["ColumnId"] = columnId;
                loaderOverrideJObject["Options"] = columnOptionsJObject;
                columnOptions.Add(loaderOverrideJObject);
            }
        }
        
        /// <summary>
        /// Override entries hold ColumnId as a plain string, which the recursive walk never
        /// reaches. Only ids found in the mappings are replaced, and all others stay as they are.
        /// </summary>
        private static void UpgradeColumnIdsInLoaderOverride(JsonObject loaderToken, IReadOnlyDictionary<string, string> nameMappings)
        {
            JsonArray columnOptions = loaderToken.ValueAs<JsonObject>("OverrideSettings").ValueAs<JsonObject>("Options").ValueAs<JsonArray>("$values");
            foreach (JsonObject columnOption in columnOptions)
            {
                string columnId = columnOption.ValueAs<string>("ColumnId");
                if (nameMappings.ContainsKey(columnId))
                {
                    columnOption["ColumnId"] = GetNewColumnId(columnId, nameMappings);
                }
            }
        }

        /// <summary>
        /// The values are copied out before Clear, since clearing empties the array they are read
        /// from. The array is then refilled in the same order, so [Name, Pelvazo_DataSource]
        /// becomes [Name, the suffixed Pelvazo_DataSource id].
        /// </summary>
        private static void UpdateColumnIdsInColumnSelection(JsonObject loaderToken, IReadOnlyDictionary<string, string> nameMappings)
        {
            JsonArray selectedColumnIdArray = loaderToken.ValueAs<JsonObject>("ColumnSelection").ValueAs<JsonObject>("Columns").ValueAs<JsonArray>("$values");
            string[] selectedColumns = selectedColumnIdArray.Values<string>().ToArray();
            selectedColumnIdArray.Clear();
            selectedColumns.Select(columnId => GetNewColumnId(columnId, nameMappings)).ForEach(selectedColumnIdArray.Add);
        }

        /// <summary>
        /// Except also drops repeated ids, so duplicates in the selection collapse to one. For
        /// example, [A, Pelvazo_Timestamp, B] leaves [A, B] and returns [Pelvazo_Timestamp];
        /// returned ids follow the order of the mapping keys, not of the selection.
        /// </summary>
        private static IReadOnlyList<string> RemoveOldColumnsFromColumnSelection(JsonObject loaderToken, IReadOnlyDictionary<string, string> nameMappings)
        {
            JsonArray selectedColumnIdArray = loaderToken.ValueAs<JsonObject>("ColumnSelection").ValueAs<JsonObject>("Columns").ValueAs<JsonArray>("$values");
            string[] selectedColumns = selectedColumnIdArray.Values<string>().ToArray();
            selectedColumnIdArray.Clear();
            selectedColumns.Except(nameMappings.Keys).ForEach(selectedColumnIdArray.Add);
            return nameMappings.Keys.Intersect(selectedColumns).ToArray();
        }

        /// <summary>
        /// Holds only the two time columns and is used for the query and date settings loaders.
        /// Each new id is the old one followed by a space and a fixed suffix.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, string> TimestampColumnIdMappings =
            new Dictionary<string, string>
            {
                {"Pelvazo_Timestamp", "Pelvazo_Timestamp E5F88284-8623-4C5D-B28A-7E6129346AFE"},
                {"Pelvazo_CreatedTime", "Pelvazo_CreatedTime 8449F7B2-5CA5-4D1D-8DA5-BFEBFB1C5AE3"}
            };

        /// <summary>
        /// Holds all four reserved columns and is used for the table and pipeline loaders. Its
        /// first two entries equal TimestampColumnIdMappings.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, string> AllPelvazoColumnIdMappings =
            new Dictionary<string, string>
            {
                {"Pelvazo_Timestamp", "Pelvazo_Timestamp E5F88284-8623-4C5D-B28A-7E6129346AFE"},
                {"Pelvazo_CreatedTime", "Pelvazo_CreatedTime 8449F7B2-5CA5-4D1D-8DA5-BFEBFB1C5AE3"},
                {"Pelvazo_DataSource", "Pelvazo_DataSource 4CC562CB-6882-4E37-A596-F00AB8821E97"},
                {"Pelvazo_SourceTable", "Pelvazo_SourceTable 30339DED-6CBF-46CB-B208-FB8D5B154B13"}
            };

        /// <summary>
        /// Walks depth-first over any JSON value. An object is checked before its children, and
        /// values that are neither object nor array end the descent.
        /// </summary>
        private static void UpgradeColumnIdRecursive(object token, IReadOnlyDictionary<string, string> nameMappings)
        {
            var jobject = token as JsonObject;
            if (jobject != null)
            {
                UpgradeNode(jobject, nameMappings);
            }

            foreach (object childObject in ChildObjects(token)) {
                UpgradeColumnIdRecursive(childObject, nameMappings);
            }
        }

        private static void UpgradeColumnId(JsonObject json, IReadOnlyDictionary<string, string> nameMappings)
        {
            string oldColumnId = json.ValueAs<string>("Value");
            json["Value"] = GetNewColumnId(oldColumnId, nameMappings);
        }

        /// <summary>
        /// Ids missing from the mappings come back unchanged, so callers can pass every id through
        /// it.
        /// </summary>
        private static string GetNewColumnId(string columnId, IReadOnlyDictionary<string, string> nameMappings)
        {
            if (!nameMappings.TryGetValue(columnId, out var newColumnName))
            {
                return columnId;
            }

            return newColumnName;
        }

        /// <summary>
        /// Only objects whose $type is exactly the SColumnId string have their Value rewritten.
        /// Objects without $type, or of any other type, are left as they are.
        /// </summary>
        private static void UpgradeNode(JsonObject token, IReadOnlyDictionary<string, string> nameMappings)
        {
            string typeProperty = token.SafeValueAs<string>("$type");
            if (typeProperty == null)
            {
                return;
            }

            if (typeProperty == "ObmeDor.SerializationModel.SColumnId, ObmeDor.SerializationModel")
            {
                UpgradeColumnId(token, nameMappings);
            }
        }

        /// <summary>
        /// A JsonObject yields its property values, a JsonArray its items, and anything else an
        /// empty sequence.
        /// </summary>
        private static IEnumerable<object> ChildObjects(object token)
        {
            return IfIsUtils.IfIs<JsonObject, IEnumerable<object>>(token, jObject => jObject.Select(p => p.Value))
                   ?? IfIsUtils.IfIs<JsonArray, IEnumerable<object>>(token, array => array)
                   ?? Array.Empty<object>();
        }

        /// <summary>
        /// Applies only to serialized SPipeline objects, matched by exact type name. The version
        /// pair below places it between R22 and R23.
        /// </summary>
        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        public Version FromVersion
        {
            get
            {
                return LegacyModellerVersion.V2016P0R22;
            }
        }

        public Version ToVersion
        {
            get
            {
                return LegacyModellerVersion.V2016P0R23;
            }
        }
    }
}
