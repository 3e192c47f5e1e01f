/*
 * Edits a serialized pipeline in place while upgrading it from V2016P0R02 to V2016P0R03.
 * CanUpgrade limits it to SPipeline objects. Upgrade leaves other loaders alone, takes the first
 * step, and passes that step's input schema column array and unmapped id array to
 * AddToInputSchemaAndUnmap once for each column name. The Create helpers build the $type-tagged
 * objects the serialization model expects, and Downgrade is not supported.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R03
{
  /// <summary>
  /// Adds the two bookkeeping columns "Pelvazo_DataSource" and "Pelvazo_SourceTable" to pipelines
  /// loaded from a data source table, and marks them unmapped so they stay hidden.
  /// </summary>
  public class FromV2016P0R02DataSupplierColumnsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
  {
    public Version FromVersion => LegacyModellerVersion.V2016P0R02;

    public Version ToVersion => LegacyModellerVersion.V2016P0R03;

    public void Upgrade(
      JsonObject json,
      IUpgradeMessageLogger logger)
    {
            // The loader's $type must match this exact string; any other loader leaves the JSON
            // unchanged.
            if (json.ValueAs<JsonObject>("Loader").ValueAs<string>("$type") != "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel")
                return;
            // Only the first step is changed, and First throws InvalidOperationException if the
            // Steps array is empty.
            JsonObject jsonObject = json.ValueAs<JsonObject>("Steps").ValueAs<JsonArray>("$values").Values<JsonObject>().First<JsonObject>();
            JsonArray initialStepInputSchemaColumns = jsonObject.ValueAs<JsonObject>("InputSchema").ValueAs<JsonObject>("Columns").ValueAs<JsonArray>("$values");
      JsonArray unmappedColumns = jsonObject.ValueAs<JsonObject>("Unmap").ValueAs<JsonObject>("UnmappedColumnIds").ValueAs<JsonArray>("$values");
      // The call order fixes the append order: Pelvazo_DataSource is added before
      // Pelvazo_SourceTable.
      FromV2016P0R02DataSupplierColumnsUpgrader.AddToInputSchemaAndUnmap(initialStepInputSchemaColumns, unmappedColumns, "Pelvazo_DataSource");
      FromV2016P0R02DataSupplierColumnsUpgrader.AddToInputSchemaAndUnmap(initialStepInputSchemaColumns, unmappedColumns, "Pelvazo_SourceTable");
    }

    private static void AddToInputSchemaAndUnmap(
      JsonArray initialStepInputSchemaColumns,
      JsonArray unmappedColumns,
      string columnIdAndName)
    {
      // If the schema already has a column with this id, neither array is touched, so a second run
      // adds no duplicates. Only the schema is checked here, not the unmapped list.
      if (initialStepInputSchemaColumns.Values<JsonObject>().Any<JsonObject>((Func<JsonObject, bool>) (c => c.ValueAs<JsonObject>("Id").ValueAs<string>("Value") == columnIdAndName)))
        return;
      initialStepInputSchemaColumns.Add((object) FromV2016P0R02DataSupplierColumnsUpgrader.CreateColumn(columnIdAndName, FromV2016P0R02DataSupplierColumnsUpgrader.CreateDefaultStringSDataType()));
      // A fresh SColumnId is built for the unmapped list instead of reusing the column's Id
      // object, so the two arrays do not share one instance.
      JsonObject jsonObject = FromV2016P0R02DataSupplierColumnsUpgrader.CreateSColumnId(columnIdAndName);
      unmappedColumns.Add((object) jsonObject);
    }

    private static JsonObject CreateColumn(string columnName, JsonObject sDataType)
    {
            JsonObject jsonObject = FromV2016P0R02DataSupplierColumnsUpgrader.CreateJsonObject("ObmeDor.SerializationModel.SColumn");
            jsonObject["Id"] = FromV2016P0R02DataSupplierColumnsUpgrader.CreateSColumnId(columnName);
            // Display and Database both hold the column name, and ShouldUseDisplayForDatabase is
            // set to true.
            jsonObject["Name"] = FromV2016P0R02DataSupplierColumnsUpgrader.CreateSDatabaseObjectName(columnName);
            jsonObject["DataType"] = sDataType;
            return jsonObject;
    }

    private static JsonObject CreateSDatabaseObjectName(string columnName)
    {
            JsonObject jsonObject = FromV2016P0R02DataSupplierColumnsUpgrader.CreateJsonObject("ObmeDor.SerializationModel.SDatabaseObjectName");
            jsonObject["Display"] = columnName;
            jsonObject["Database"] = columnName;
            jsonObject["ShouldUseDisplayForDatabase"] = true;
            return jsonObject;
    }

    private static JsonObject CreateDefaultStringSDataType()
    {
            JsonObject jsonObject = FromV2016P0R02DataSupplierColumnsUpgrader.CreateJsonObject("ObmeDor.SerializationModel.SDataType");
            jsonObject["PrimitiveType"] = "String";
            // Added columns are typed as strings of length 450.
            jsonObject["Length"] = 450;
            return jsonObject;
    }

    private static JsonObject CreateSColumnId(string columnIdValue)
    {
            JsonObject jsonObject = FromV2016P0R02DataSupplierColumnsUpgrader.CreateJsonObject("ObmeDor.SerializationModel.SColumnId");
            jsonObject["Value"] = columnIdValue;
            return jsonObject;
    }

    private static JsonObject CreateJsonObject(string jsonType)
    {
      // The model's assembly name is appended to the type name, so
      // "ObmeDor.SerializationModel.SColumn" becomes "ObmeDor.SerializationModel.SColumn,
      // ObmeDor.SerializationModel". $type is added before any other key is set.
      JsonObject jsonObject = new JsonObject();
      ((Dictionary<string, object>) jsonObject).Add("$type", (object) (jsonType + ", ObmeDor.SerializationModel"));
      return jsonObject;
    }

    /// <summary>
    /// Matching uses exact, case-sensitive string equality on the assembly-qualified name.
    /// </summary>
    public bool CanUpgrade(string qualifiedClassName) => qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";

    public void Downgrade(
      JsonObject json,
      IUpgradeMessageLogger logger)
    {
      // Downgrade always throws, so this upgrade is one-way.
      throw new NotSupportedException();
    }
  }
}
