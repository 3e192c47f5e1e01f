/*
 * Upgrades a serialized SPipeline JSON object from V2016P0R07 to V2016P0R08. Upgrade checks the
 * Loader's $type and takes the first entry of Steps. It appends a new column object to that step's
 * InputSchema columns and a matching column id to its Unmap list. The private Create helpers build
 * the nested SColumn, SColumnId, SDatabaseObjectName and SDataType objects, each tagged with a
 * "$type" through CreateJsonObject. A second run adds nothing, because an existing column with
 * this id is found first.
 */
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using ObmeDor.Core;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R08
    {
    /// <summary>
    /// Adds a Pelvazo_CreatedTime DateTime column to a pipeline's first step and lists it as
    /// unmapped. This applies only to pipelines loading from a data source table, a query or date
    /// settings.
    /// </summary>
    public class FromV2016P0R07PelvazoCreatedTimeColumnsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
        {
        /// <summary>
        /// This one string serves as the column id value, the display name and the database name.
        /// </summary>
        private const string ColumnIdAndName = "Pelvazo_CreatedTime";

        public global::System.Version FromVersion
            {
            get { return LegacyModellerVersion.V2016P0R07; }
            }

        public global::System.Version ToVersion
            {
            get { return LegacyModellerVersion.V2016P0R08; }
            }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
            {
            // Assumes the pipeline has a Loader object. Any loader type other than the three
            // listed leaves the JSON unchanged.
            var loaderTypeName = json.ValueAs<JsonObject>("Loader").ValueAs<string>("$type");

            if (loaderTypeName != "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel"
            && loaderTypeName != "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel"
            && loaderTypeName != "ObmeDor.SerializationModel.SFromDateSettingsLoader, ObmeDor.SerializationModel")
                return;

            // First throws if Steps is empty. Only the first step is changed, even when there are
            // several.
            var unMap = json.ValueAs<JsonObject>("Steps").ValueAs<JsonArray>("$values").Values<JsonObject>().First();

            var columns = unMap
                .ValueAs<JsonObject>("InputSchema")
                .ValueAs<JsonObject>("Columns")
                .ValueAs<JsonArray>("$values");

            // The check looks only at Id.Value, not at Name, so a column carrying this id counts
            // as present whatever its name.
            if (columns.Values<JsonObject>().Any(c => c.ValueAs<JsonObject>("Id").ValueAs<string>("Value") == ColumnIdAndName)) // already has a Pelvazo_CreatedTime column
                return;

            columns.Add(CreateColumn(ColumnIdAndName, CreateDateTimeDataType()));

            // The unmapped list gets its own new SColumnId object with the same value, not the
            // column's Id object.
            unMap
                .ValueAs<JsonObject>("Unmap")
                .ValueAs<JsonObject>("UnmappedColumnIds")
                .ValueAs<JsonArray>("$values")
                .Add(CreateSColumnId(ColumnIdAndName));
            }

        private static JsonObject CreateColumn(string columnName, JsonObject sDataType)
            {
            var column = CreateJsonObject("ObmeDor.SerializationModel.SColumn");
            column["Id"] = CreateSColumnId(columnName);
            column["Name"] = CreateSDatabaseObjectName(columnName);
            column["DataType"] = sDataType;
            return column;
            }

        private static JsonObject CreateSDatabaseObjectName(string columnName)
            {
            var sDataBaseObjectName = CreateJsonObject("ObmeDor.SerializationModel.SDatabaseObjectName");
            sDataBaseObjectName["Display"] = columnName;
            sDataBaseObjectName["Database"] = columnName;
            sDataBaseObjectName["ShouldUseDisplayForDatabase"] = true;
            return sDataBaseObjectName;
            }

        private static JsonObject CreateDateTimeDataType()
            {
            var sDataType = CreateJsonObject("ObmeDor.SerializationModel.SDataType");
            sDataType["PrimitiveType"] = "DateTime";
            sDataType["Length"] = 0;
            return sDataType;
            }

        private static JsonObject CreateSColumnId(string columnIdValue)
            {
            var sColumnId = CreateJsonObject("ObmeDor.SerializationModel.SColumnId");
            sColumnId["Value"] = columnIdValue;
            return sColumnId;
            }

        private static JsonObject CreateJsonObject(string jsonType)
            {
            var jObj = new JsonObject();
            // Appends the SerializationModel assembly, e.g.
            // "ObmeDor.SerializationModel.SColumnId" becomes
            // "ObmeDor.SerializationModel.SColumnId,
            // ObmeDor.SerializationModel".
            jObj.Add("$type", jsonType + ", ObmeDor.SerializationModel");
            return jObj;
            }

        public bool CanUpgrade(string qualifiedClassName)
            {
            // Only SPipeline objects are routed here, and the loader check inside Upgrade narrows
            // this further.
            return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
            }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
            {
            throw new global::System.NotSupportedException();
            }
        }
    }
