/*
 * Reshapes column settings in the aggregate, union and unpivot settings of every step in a saved
 * pipeline, as the V2015P0R7 to V2015P0R8 step for SPipeline objects. The changes run in two
 * directions. Unpivot columns lose their nested Options object, whose DataType, Description and
 * naming fields become top-level DataType, Description and a Name built by GenerateObjectName.
 * Ordinary aggregations and two-sided or host-only union mappings instead gain an
 * SColumnUpdateOptions object holding their flat fields. Row count and primary key aggregations
 * leave the aggregation list to become dedicated settings objects, and union-only mappings receive
 * a Name directly. All edits are made in place on the passed JSON.
 */
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R7
{
    public class FromV2015P0R7CreatingOutputColumnSettingsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        private const string OldDisplayNamePropertyName = @"DisplayName";
        private const string OldDatabaseNamePropertyName = @"DatabaseName";
        private const string ShouldUseDisplayForDatabasePropertyName = @"ShouldUseDisplayForDatabase";

        public global::System.Version FromVersion => LegacyModellerVersion.V2015P0R7;
        public global::System.Version ToVersion => LegacyModellerVersion.V2015P0R8;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            foreach (var step in json.ValueAs<JsonObject>("Steps").ValueAs<JsonArray>("$values").Values<JsonObject>())
            {
                UpgradeStep(step);
            }
        }

        private static void UpgradeStep(JsonObject step)
        {
            // Each of the three settings blocks is optional and checked for null separately. A
            // step may carry several of them, and a step with none passes through unchanged.
            var aggregateSettings = step.SafeValueAs<JsonObject>("AggregateSettings");
            if (aggregateSettings != null)
            {
                UpgradeAggregateSettings(aggregateSettings);
            }

            var unionSettings = step.SafeValueAs<JsonObject>("UnionSettings");
            if (unionSettings != null)
            {
                UpgradeUnionSettings(unionSettings);
            }

            var unpivotSettings = step.SafeValueAs<JsonObject>("UnpivotSettings");
            if (unpivotSettings != null)
            {
                UpgradeUnpivotSettings(unpivotSettings);
            }
        }

        private static void UpgradeUnpivotSettings(JsonObject unpivotSettings)
        {
            var measureColumnSettings = unpivotSettings.ValueAs<JsonObject>("MeasureColumnSettings").ValueAs<JsonArray>("$values");
            foreach (JsonObject columnSettings in measureColumnSettings)
            {
                UpgradeColumnUpdateOptionsToName(columnSettings);
            } 

            // The pivot column goes through the same Options flattening as the measure columns and
            // may also receive a default type.
            UpgradePivotColumn(unpivotSettings);
        }

        private static void UpgradePivotColumn(JsonObject unpivotSettings)
        {
            var pivotColumnSettings = unpivotSettings.ValueAs<JsonObject>("PivotColumnSettings");
            UpgradeColumnUpdateOptionsToName(pivotColumnSettings);
            // This check runs after the Options DataType has been copied up. The 450-length string
            // type is therefore supplied only when neither the pivot settings nor their Options
            // held a DataType.
            if (pivotColumnSettings["DataType"] == null)
            {
                pivotColumnSettings["DataType"] = CreateDefaultStringDataType();
            }
        }

        /// <summary>
        /// Copies DataType and Description out of Options only when they are non-null, builds Name
        /// from the naming fields inside Options, then deletes Options. DataType and Description
        /// already on the settings are overwritten only by non-null Options values.
        /// </summary>
        private static void UpgradeColumnUpdateOptionsToName(JsonObject columnSettings)
        {
            var updateOptions = columnSettings.ValueAs<JsonObject>("Options");
            if (updateOptions["DataType"] != null)
            {
                columnSettings["DataType"] = updateOptions["DataType"];
            }

            if (updateOptions["Description"] != null)
            {
                columnSettings["Description"] = updateOptions["Description"];
            }
            // Name is built from the Options object rather than from the column settings, since
            // the naming fields are read from Options.
            columnSettings["Name"] = GenerateObjectName(updateOptions);
            
            columnSettings.Remove("Options");
        }

        private static JsonObject CreateDefaultStringDataType()
        {
            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataType, ObmeDor.SerializationModel",
                ["PrimitiveType"] = "String",
                ["Length"] = 450
            };
        }

        private static void UpgradeUnionSettings(JsonObject unionSettings)
        {
            foreach (JsonObject unionMapping in unionSettings.ValueAs<JsonObject>("Mappings").ValueAs<JsonArray>("$values"))
            {
                string hostColumnId = unionMapping.SafeValueAs<JsonObject>("InColumnId")?.ValueAs<string>("Value");
                string unionColumnId = unionMapping.SafeValueAs<JsonObject>("UnionColumnId")?.ValueAs<string>("Value");
                // Mappings are classified by which column ids they carry: union-only when
                // InColumnId or its Value is missing, host-only when only UnionColumnId is
                // missing, and two-sided otherwise. For example, InColumnId.Value "a" with no
                // UnionColumnId gives SHostSideOnlyUnionMapping. Because the host check runs
                // first, a mapping with neither id is treated as union-only.
                if (hostColumnId == null)
                {
                    UpgradeUnionSideOnlyUnionMapping(unionMapping);
                }
                else if (unionColumnId == null)
                {
                    UpgradeHostSideOnlyUnionMapping(unionMapping);
                }
                else
                {
                    UpgradeBothSideUnionMapping(unionMapping);
                }
            }
        }

        private static void UpgradeBothSideUnionMapping(JsonObject unionMapping)
        {
            unionMapping["$type"] = "ObmeDor.SerializationModel.SBothSideUnionMapping, ObmeDor.SerializationModel";
            UpgradeColumnUpdateOptions(unionMapping);
        }

        private static void UpgradeHostSideOnlyUnionMapping(JsonObject unionMapping)
        {
            unionMapping["$type"] = "ObmeDor.SerializationModel.SHostSideOnlyUnionMapping, ObmeDor.SerializationModel";
            UpgradeColumnUpdateOptions(unionMapping);
        }

        /// <summary>
        /// Union-only mappings take Name directly instead of an Options wrapper. Their DataType
        /// falls back to UnionColumnDataType, which is then dropped along with the old naming
        /// fields.
        /// </summary>
        private static void UpgradeUnionSideOnlyUnionMapping(JsonObject unionMapping)
        {
            unionMapping["$type"] = "ObmeDor.SerializationModel.SUnionSideOnlyUnionMapping, ObmeDor.SerializationModel";
            unionMapping["Name"] = GenerateObjectName(unionMapping);
            if (unionMapping["DataType"] == null)
            {
                unionMapping["DataType"] = unionMapping["UnionColumnDataType"];
            }
            unionMapping.Remove("UnionColumnDataType");
            unionMapping.Remove(OldDisplayNamePropertyName);
            unionMapping.Remove(OldDatabaseNamePropertyName);
            unionMapping.Remove(ShouldUseDisplayForDatabasePropertyName);
        }

        private static void UpgradeAggregateSettings(JsonObject aggregateSettings)
        {
            var aggregations = aggregateSettings.ValueAs<JsonObject>("Aggregations").ValueAs<JsonArray>("$values");
            // ToList takes a snapshot, so entries can be removed from the live array inside the
            // loop without disturbing the enumeration.
            foreach (JsonObject aggregation in aggregations.ToList())
            {
                string aggregationType = aggregation.SafeValueAs<string>("AggregationType");
                // Each RowCount or PrimaryKey aggregation writes to the same settings key, so when
                // several exist the last one processed is kept. All of them are removed from the
                // list.
                if (aggregationType == "RowCount")
                {
                    var rowCountSettingsJsonObject = UpgradeToRowCount(aggregation);
                    aggregateSettings["RowCountSettings"] = rowCountSettingsJsonObject;
                    aggregations.Remove(aggregation);
                }
                else if (aggregationType == "PrimaryKey")
                {
                    var primaryKeySettings = UpgradeToPrimaryKey(aggregation);
                    aggregateSettings["PrimaryKeySettings"] = primaryKeySettings;
                    aggregations.Remove(aggregation);
                }
                else
                {
                    // Any other aggregation, including one with no AggregationType, stays in the
                    // list and receives the Options wrapper.
                    UpgradeColumnUpdateOptions(aggregation);
                }
            }

        }

        /// <summary>
        /// Works opposite to UpgradeColumnUpdateOptionsToName. It copies whichever of the naming
        /// fields, DataType and Description are non-null into a new SColumnUpdateOptions object
        /// under Options, keeping their old property names, then removes all five from the
        /// settings.
        /// </summary>
        private static void UpgradeColumnUpdateOptions(JsonObject updatingColumnSettings)
        {
            var updatingColumnOptions = new JsonObject();
            updatingColumnOptions["$type"] = "ObmeDor.SerializationModel.SColumnUpdateOptions, ObmeDor.SerializationModel";
            var displayName = updatingColumnSettings[OldDisplayNamePropertyName];
            if (displayName != null)
            {
                updatingColumnOptions[OldDisplayNamePropertyName] = displayName;
            }
            var databaseName = updatingColumnSettings[OldDatabaseNamePropertyName];
            if (databaseName != null)
            {
                updatingColumnOptions[OldDatabaseNamePropertyName] = databaseName;
            }

            if (updatingColumnSettings[ShouldUseDisplayForDatabasePropertyName] != null)
            {
                updatingColumnOptions[ShouldUseDisplayForDatabasePropertyName] = updatingColumnSettings[ShouldUseDisplayForDatabasePropertyName];
            }

            if (updatingColumnSettings["DataType"] != null)
            {
                updatingColumnOptions["DataType"] = updatingColumnSettings["DataType"];
            }

            if (updatingColumnSettings["Description"] != null)
            {
                updatingColumnOptions["Description"] = updatingColumnSettings["Description"];
            }

            updatingColumnSettings["Options"] = updatingColumnOptions;

            updatingColumnSettings.Remove(OldDisplayNamePropertyName);
            updatingColumnSettings.Remove(OldDatabaseNamePropertyName);
            updatingColumnSettings.Remove(ShouldUseDisplayForDatabasePropertyName);
            updatingColumnSettings.Remove("DataType");
            updatingColumnSettings.Remove("Description");

        }

        private static JsonObject UpgradeToRowCount(JsonObject aggregation)
        {
            var updatingColumnOptions = CreateRowCountOrPrimaryKeyColumnSettings(aggregation);
            updatingColumnOptions["$type"] = "ObmeDor.SerializationModel.SRowCountAggregation, ObmeDor.SerializationModel";
            return updatingColumnOptions;
        }

        private static JsonObject UpgradeToPrimaryKey(JsonObject aggregation)
        {
            var updatingColumnOptions = CreateRowCountOrPrimaryKeyColumnSettings(aggregation);
            updatingColumnOptions["$type"] = "ObmeDor.SerializationModel.SPrimaryKeyAggregation, ObmeDor.SerializationModel";
            return updatingColumnOptions;
        }

        /// <summary>
        /// Builds the replacement object from ColumnId, a DataType that defaults to an integer type
        /// of length 0, an optional Description and a Name generated from the old fields. Each
        /// caller sets $type on the result.
        /// </summary>
        private static JsonObject CreateRowCountOrPrimaryKeyColumnSettings(JsonObject oldSettings)
        {
            var jsonObject = new JsonObject();
            jsonObject["ColumnId"] = oldSettings["ColumnId"];
            jsonObject["DataType"] = oldSettings["DataType"] ?? CreateIntegerDataType();
            if (oldSettings["Description"] != null)
            {
                jsonObject["Description"] = oldSettings["Description"];
            }

            jsonObject["Name"] = GenerateObjectName(oldSettings);
            return jsonObject;
        }

        private static JsonObject CreateIntegerDataType()
        {
            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataType, ObmeDor.SerializationModel",
                ["PrimitiveType"] = "Integer",
                ["Length"] = 0
            };
        }

        /// <summary>
        /// Unlike the step-operation upgrader, this version never fills Database from Display, and
        /// a null flag defaults to true. For example, DisplayName "Qty" alone gives Display "Qty"
        /// with the flag true and no Database.
        /// </summary>
        private static JsonObject GenerateObjectName(JsonObject updatingColumnSettings)
        {
            var jsonObject = new JsonObject();
            jsonObject["$type"] = "ObmeDor.SerializationModel.SDatabaseObjectName, ObmeDor.SerializationModel";
            if (updatingColumnSettings[OldDisplayNamePropertyName] != null)
            {
                jsonObject["Display"] = updatingColumnSettings[OldDisplayNamePropertyName];
            }
            if (updatingColumnSettings[OldDatabaseNamePropertyName] != null)
            {
                jsonObject["Database"] = updatingColumnSettings[OldDatabaseNamePropertyName];
            }

            jsonObject[ShouldUseDisplayForDatabasePropertyName] = updatingColumnSettings[ShouldUseDisplayForDatabasePropertyName] ?? true;
            return jsonObject;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new global::System.NotImplementedException();
        }
    }
}
