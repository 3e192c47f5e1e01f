/*
 * Replaces bare primary key ids in a serialized SPipeline with full SColumnReference objects, for
 * the V2019P7 to V2019P8 step. In Analytics, PrimaryKeyColumnId becomes PrimaryKeyColumnReference,
 * and its display and database names come from the matching Schema column when one exists. In
 * Loader, PrimaryKey becomes PrimaryKeyColumnReference, and the other Keys become
 * AdditionalKeyReferences. AdditionalKeyReferences is written on the loader in every run, as an
 * empty list when there is no primary key or no other key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2019P8
{
public partial class FromV2019P7SwitchToPrimaryKeyColumnReferenceUpgrader : IJObjectUpgrader
{
   
    #region IJObjectUpgrader

    public Version FromVersion => PipelineResourceVersion.V2019P7;

    public Version ToVersion => PipelineResourceVersion.V2019P8;

    #endregion

    #region IJObjectUpgradeTransform

    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        // Metrics table
        var analyticsJsonObject = json.ValueAs<JsonObject>("Analytics");

        // With no PrimaryKeyColumnId, the Analytics object is left untouched.
        JsonObject primaryKeyColumnId = analyticsJsonObject.SafeValueAs<JsonObject>("PrimaryKeyColumnId");
        if (primaryKeyColumnId != null)
        {
            var primaryKeyString = primaryKeyColumnId.ValueAs<string>("Value");
            // The id string is the fallback for both names, used when no schema column carries
            // that id.
            var displayName = primaryKeyString;
            var databaseName = primaryKeyString;

            analyticsJsonObject.Remove("PrimaryKeyColumnId");
            var schema = json.SafeValueAs<JsonObject>("Schema");
            if (schema != null)
            {
                var columns = schema.ValueAs<JsonObject>("Columns").ValueAs<JsonArray>("$values");
                string primaryKeyString2 = primaryKeyColumnId.ValueAs<string>("Value");
                // Compares each column's Id Value with the key id. The ?. makes a column whose Id
                // reads as null compare unequal instead of throwing.
                var column = columns.Values<JsonObject>().FirstOrDefault(c => c.SafeValueAs<JsonObject>("Id")?.SafeValueAs<string>("Value") == primaryKeyString2);
                if (column != null)
                {
                    var name = column.ValueAs<JsonObject>("Name");
                    // For example, key id "K" found on a column with Display "Key" and Database
                    // "key_col" gives a reference with Name "Key", DatabaseName "key_col" and
                    // ColumnId "K".
                    displayName = name.ValueAs<string>("Display");
                    databaseName = name.ValueAs<string>("Database");
                }
            }
            var primaryKeyColumnReference = CreateColumnReference(primaryKeyString, displayName, databaseName);
            analyticsJsonObject["PrimaryKeyColumnReference"] = primaryKeyColumnReference;
        }

        // FromData table
        var loaderJsonObject = json.ValueAs<JsonObject>("Loader");
        // Loader keys are handled separately from the Analytics part above.
        var primaryKeyValue = loaderJsonObject.SafeValueAs<JsonObject>("PrimaryKey");

        // The list stays empty when the loader has no PrimaryKey, and the loader then gets an
        // empty AdditionalKeyReferences list.
        var allColumnKeys = new List<string>();
        if (primaryKeyValue != null) 
	    {
            var primaryKeyString = primaryKeyValue.ValueAs<string>("Value");
            // Loader references use the key id as both display and database name, because no
            // schema lookup is made for the loader.
            var primaryKeyColumnReference = CreateColumnReference(primaryKeyString, primaryKeyString, primaryKeyString);
            // Collects the loader's other Keys and skips the one equal to the primary key, so that
            // key is not listed twice.
            allColumnKeys = GetNonPrimaryKeyKeyColumns(loaderJsonObject, primaryKeyString);
            loaderJsonObject["PrimaryKeyColumnReference"] = primaryKeyColumnReference;
            loaderJsonObject.Remove("PrimaryKey");
	    }
        var allReferences = new JsonArray();
        // For example, Keys A, B, C with primary key B gives references for A and C, in that
        // order.
        if (allColumnKeys.Any())
        {
            allReferences = new JsonArray(allColumnKeys.Select(a => CreateColumnReference(a, a, a)).ToArray());
        }
        // Called whatever happened above, so every upgraded loader carries the property.
        SetLoaderAdditionalKeys(loaderJsonObject, allReferences);
    }

    /// <summary>
    /// Builds an SColumnReference whose ColumnId Value is the key id and whose Name and
    /// DatabaseName are the given names.
    /// </summary>
    private static JsonObject CreateColumnReference(string primaryKeyValue, string displayName, string databaseName)
    {
        return new JsonObject()
        {
            ["$type"] = "ObmeDor.SerializationModel.SColumnReference, ObmeDor.SerializationModel",
            ["Name"] = displayName,
            ["DatabaseName"] = databaseName,
            ["ColumnId"] = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SColumnId, ObmeDor.SerializationModel",
                ["Value"] = primaryKeyValue,
            }
        };
    }

    /// <summary>
    /// Wraps the references in an object whose $type names a List of SColumnReference, the same
    /// $type and $values shape used for the other collections in this JSON.
    /// </summary>
    private static void SetLoaderAdditionalKeys(JsonObject loader, JsonArray allReferences)
    {
        loader["AdditionalKeyReferences"] =
            new JsonObject
            {
                ["$type"] = "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SColumnReference, ObmeDor.SerializationModel]], mscorlib",
                ["$values"] = allReferences,
            };
    }

    /// <summary>
    /// Reads Keys.$values in order and returns each Value string that is neither null nor the
    /// primary key. When Keys reads as null, the returned list is empty.
    /// </summary>
    private static List<string> GetNonPrimaryKeyKeyColumns(JsonObject loader, string primaryKeyValue)
    {
        var allKeys = new List<string>();
        var keysFromLoader = loader.SafeValueAs<JsonObject>("Keys");
        if (keysFromLoader != null)
        {
            foreach (var keysValue in keysFromLoader.ValueAs<JsonArray>("$values").Values<JsonObject>())
            {
                var key = keysValue.SafeValueAs<string>("Value");
                if (key != null && key != primaryKeyValue) 
                {
                    allKeys.Add(key);
                } 
            }
        }
        return allKeys;
    }

    public bool CanUpgrade(string qualifiedClassName)
    {
        return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
    }

    #endregion

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
}
}
