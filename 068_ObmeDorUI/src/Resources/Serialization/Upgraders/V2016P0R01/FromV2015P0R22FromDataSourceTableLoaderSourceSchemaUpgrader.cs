/*
 * Adds a DataSupplierSourceTableSchemas object to a FromDataSourceTableLoader. If the loader has a
 * SourceSchema, the list holds one entry pairing cloned copies of its DataSourceReference,
 * SourceTable and SourceSchema. Otherwise the list is empty. The existing SourceSchema property is
 * left in place.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R01
{
    public class FromV2015P0R22FromDataSourceTableLoaderSourceSchemaUpgrader : IJObjectUpgrader
    {
        /// <summary>
        /// The literal braces are doubled so that FormatWith substitutes only {0}, {1} and {2}.
        /// These are, in order, the data source reference, the source table and the source schema.
        /// </summary>
        private const string DataSuppliersSchemaTemplate = @"{{
  ""$type"": ""ObmeDor.SerializationModel.SDataSupplierSourceTableSchemas, ObmeDor.SerializationModel"",
  ""SourceTables"": {{
    ""$type"": ""System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SDataSupplierSourceTableSchema, ObmeDor.SerializationModel]], mscorlib"",
    ""$values"": [
      {{
        ""$type"": ""ObmeDor.SerializationModel.SDataSupplierSourceTableSchema, ObmeDor.SerializationModel"",
        ""DataSourceReference"": {0},
        ""SourceTable"": {1},
        ""SourceTableSchema"": {2}
      }}
    ]
  }}
}}";

        /// <summary>
        /// Single braces are used here because this text is parsed directly and never passed
        /// through FormatWith.
        /// </summary>
        private const string DataSuppliersSchemaWithoutDefaultSchema = @"{
  ""$type"": ""ObmeDor.SerializationModel.SDataSupplierSourceTableSchemas, ObmeDor.SerializationModel"",
  ""SourceTables"": {
    ""$type"": ""System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SDataSupplierSourceTableSchema, ObmeDor.SerializationModel]], mscorlib"",
    ""$values"": []
  }
}";

        public Version FromVersion => LegacyModellerVersion.V2015P0R22;

        public Version ToVersion => LegacyModellerVersion.V2016P0R01;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var rawSourceSchema = json.SafeValueAs<JsonObject>(nameof(SFromDataSourceTableLoader.SourceSchema));
            // The property is always written. A null SourceSchema yields the empty list instead of
            // no property.
            json["DataSupplierSourceTableSchemas"] = rawSourceSchema != null ?
                GetDataSupplierSourceTablesSchemasWithDefaultSchema(json, rawSourceSchema) :
                DataSuppliersSchemaWithoutDefaultSchema.ParseJsonObject();
        }

        private static JsonObject GetDataSupplierSourceTablesSchemasWithDefaultSchema(JsonObject json, JsonObject rawSourceSchema)
        {
            // The values are cloned with CloneAndClearIds rather than reused, so the new entry
            // gets its own copies of these objects.
            var sourceTableClone = json.ValueAs<JsonObject>("SourceTable").CloneAndClearIds();
            var dataSourceReferenceClone = json.ValueAs<JsonObject>("DataSourceReference").CloneAndClearIds();
            var sourceSchemaClone = rawSourceSchema.CloneAndClearIds();
            // The argument order must match the template's placeholder numbers: swapping the first
            // two would put the table where the data source reference belongs.
            return DataSuppliersSchemaTemplate.FormatWith(dataSourceReferenceClone, sourceTableClone, sourceSchemaClone).ParseJsonObject();
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
