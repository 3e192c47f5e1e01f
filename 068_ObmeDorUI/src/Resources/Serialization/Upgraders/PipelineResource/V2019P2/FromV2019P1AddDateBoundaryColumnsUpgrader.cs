/*
 * Adds two UTC DateTime columns, Start Of Day and End Of Day, to the schemas of a serialized
 * pipeline whose loader is a date settings loader, for the V2019P1 to V2019P2 step. Upgrade first
 * checks the loader type and builds the two column objects once. It then appends them to the
 * loader's source schema, to each step's input schema and to the pipeline schema. Finally it logs
 * a message naming both columns. The private helpers read the nested $values arrays that hold
 * steps and columns.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using ObmeDor.UI.Localization;
using Pelvazo.Serialization;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2019P2
{
public partial class FromV2019P1AddDateBoundaryColumnsUpgrader : IJObjectUpgrader
{

    #region IJObjectUpgrader

    public Version FromVersion => PipelineResourceVersion.V2019P1;

    public Version ToVersion => PipelineResourceVersion.V2019P2;

    #endregion

    #region IJObjectUpgradeTransform

    /// <summary>
    /// These names serve as the column id, display name and database name of the added columns, and
    /// they also fill the upgrade message.
    /// </summary>
    private const string StartOfDayColumnName = "Start Of Day";

    private const string EndOfDayColumnName = "End Of Day";

    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        // A pipeline with any other loader is returned unchanged, and no message is logged for it.
        if (!IsDatePipeline(json))
        {
            return;
        }

        // Both columns are created once here and reused for every schema below.
        var startOfDayColumn = SDateTimeUtcColumn(StartOfDayColumnName);
        var endOfDayColumn = SDateTimeUtcColumn(EndOfDayColumnName);

        // SafeUtils.Safe applies GetSchemaColumns to SourceSchema, and the ?. skips the append
        // when Safe returns null.
        SafeUtils
            .Safe(json.ValueAs<JsonObject>("Loader").ValueAs<JsonObject>("SourceSchema"), GetSchemaColumns)
            ?.AddRange(new[] { startOfDayColumn, endOfDayColumn });

        // Each step's input schema receives both columns, in the order Start Of Day then End Of
        // Day.
        foreach (var pipelineStep in PipelineSteps(json))
        {
            GetSchemaColumns(pipelineStep.ValueAs<JsonObject>("InputSchema"))
                .AddRange(new[] { startOfDayColumn, endOfDayColumn });
        }

        // The pipeline's own Schema gets the columns last, through the same Safe call with ?. that
        // the source schema uses.
        SafeUtils
            .Safe(json.ValueAs<JsonObject>("Schema"), GetSchemaColumns)
            ?.AddRange(new[] { startOfDayColumn, endOfDayColumn });

        // The UpgradeMessageText format string is filled with both column names, so the logged
        // message says which columns were added.
        logger.Log(new UpgradeMessage(UpgradeMessageText.Pipeline_FromV2019P1AddDateBoundaryColumns.FormatWith(StartOfDayColumnName, EndOfDayColumnName)));
    }

    /// <summary>
    /// A pipeline counts as a date pipeline only when its Loader's $type names
    /// SFromDateSettingsLoader.
    /// </summary>
    private static bool IsDatePipeline(JsonObject json)
    {
        return json
            .ValueAs<JsonObject>("Loader")
            .ValueAs<string>("$type") ==
            "ObmeDor.SerializationModel.SFromDateSettingsLoader, ObmeDor.SerializationModel";
    }

    /// <summary>
    /// Steps is stored as an object whose $values array holds one JSON object per step.
    /// </summary>
    private static IEnumerable<JsonObject> PipelineSteps(JsonObject json)
    {
        return json
            .ValueAs<JsonObject>("Steps")
            .ValueAs<JsonArray>("$values")
            .Values<JsonObject>();
    }

    /// <summary>
    /// Like Steps, Columns wraps its items in a $values array, and this method returns that array.
    /// </summary>
    private static JsonArray GetSchemaColumns(JsonObject pipelineTableSchema)
    {
        return pipelineTableSchema.ValueAs<JsonObject>("Columns").ValueAs<JsonArray>("$values");
    }

    /// <summary>
    /// Builds an SColumn that uses the given name as its id, display name and database name, with
    /// ShouldUseDisplayForDatabase set. Its data type is DateTime with length 0 in the UTC time
    /// zone.
    /// </summary>
    private static JsonObject SDateTimeUtcColumn(string columnName)
    {
        return new JsonObject()
        {
            ["$type"] = "ObmeDor.SerializationModel.SColumn, ObmeDor.SerializationModel",
            ["Id"] =
                new JsonObject
                {
                    ["$type"] = "ObmeDor.SerializationModel.SColumnId, ObmeDor.SerializationModel",
                    ["Value"] = columnName
                },
            ["Name"] =
                new JsonObject
                {
                    ["$type"] = "ObmeDor.SerializationModel.SDatabaseObjectName, ObmeDor.SerializationModel",
                    ["Display"] = columnName,
                    ["Database"] = columnName,
                    ["ShouldUseDisplayForDatabase"] = true,
                },
            ["DataType"] =
                new JsonObject
                {
                    ["$type"] = "ObmeDor.SerializationModel.SDataType, ObmeDor.SerializationModel",
                    ["PrimitiveType"] = "DateTime",
                    ["Length"] = 0,
                    ["TimeZoneId"] = "UTC",
                }
        };
    }

    #endregion

    #region IUpgrader

    public bool CanUpgrade(string qualifiedClassName)
    {
        return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
    }

    #endregion

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
}
}
