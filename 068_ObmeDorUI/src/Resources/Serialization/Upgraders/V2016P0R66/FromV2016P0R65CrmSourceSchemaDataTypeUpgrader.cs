/*
 * Runs during the V2016P0R65 to V2016P0R66 step on serialized SSourceTableSchema objects. Upgrade
 * reads the schema's Metadata string, parses it as JSON and continues only if its $type is the
 * SDynamicsCrmEntityMetadata class. UpdateColumnDataTypes builds a lookup of attributes by
 * SchemaName, and GetColumnAndNewDataType pairs each column with a mapped type. The pairs are then
 * applied in place to each column's DataType. Every early return leaves the object unchanged.
 */
using GarmeFen.Core.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R66
{
	/// <summary>
	///   Crm source table schema columns get the primitive data type that matches the attribute type
	///   found in the entity metadata, and the stored length is dropped.
	/// </summary>
	public class FromV2016P0R65CrmSourceSchemaDataTypeUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
	{
		public Version FromVersion => LegacyModellerVersion.V2016P0R65;

		public Version ToVersion => LegacyModellerVersion.V2016P0R66;

		public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
			// A Metadata value that is not a string gives null here, and the schema is skipped.
			var metadata = json["Metadata"] as string;

			if (metadata == null)
			{
				return;
			}
			// Unparseable metadata comes back as null rather than an exception, so a bad string
			// only skips this schema.
			var metadataJson = ParseMetadata(metadata);
			if (metadataJson == null)
			{
				return;
			}
			if (metadataJson.ValueAs<string>("$type") != "ObmeDor.DataSources.DynamicsCrm.Metadata.Serialization.SDynamicsCrmEntityMetadata, ObmeDor.DataSources.DynamicsCrm")
			{
				return;
			}
			UpdateColumnDataTypes(json.ValueAs<JsonObject>("Columns").ValueAs<JsonArray>("$values"), metadataJson);
		}

		private static void UpdateColumnDataTypes(JsonArray columns, JsonObject metadataJson)
		{
			// Schemas whose metadata has no Attributes are left as they are.
			var attributes = metadataJson.SafeValueAs<JsonObject>("Attributes")?.ValueAs<JsonArray>("$values");
			if (attributes == null)
			{
				return;
			}
			// Attributes without a SchemaName are kept out of the lookup. Two attributes with the
			// same SchemaName would make ToDictionary throw ArgumentException.
			var attributeLookup = attributes.Values<JsonObject>()
				.Where(a => a.ValueAs<string>("SchemaName") != null)
				.ToDictionary(a => a.ValueAs<string>("SchemaName"));
			// SelectMany drops columns for which nothing is yielded, so only matched columns are
			// touched.
			columns.Values<JsonObject>().SelectMany(c => GetColumnAndNewDataType(c, attributeLookup))
				.ForEach(
					c =>
					{
						// Example: a column whose attribute has AttributeType Picklist gets
						// PrimitiveType Integer and loses Length.
						c.Column.ValueAs<JsonObject>("DataType")["PrimitiveType"] = c.NewDataType;
						c.Column.ValueAs<JsonObject>("DataType").Remove("Length");
					});
		}

		/// <summary>
		/// Pairs a column object with the primitive type name it should be given.
		/// </summary>
		private class ColumnAndNewDataType
		{
			public ColumnAndNewDataType(JsonObject column, string newDataType)
			{
				Column = column;
				NewDataType = newDataType;
			}

			public JsonObject Column { get; }
			public string NewDataType { get; }
		}

		private static IEnumerable<ColumnAndNewDataType> GetColumnAndNewDataType(
			JsonObject column,
			IDictionary<string, JsonObject> attributeLookup)
		{
			var columnName = column.ValueAs<string>("ColumnName");
			var attributeType = attributeLookup.Get(columnName).SafeValueAs<string>("AttributeType");
			if (attributeType == null)
			{
				yield break;
			}
			// Attribute types with no entry in AttributeDataTypeMapping leave the column
			// unchanged.
			var dataType = AttributeDataTypeMapping.Get(attributeType);
			if (dataType == null)
			{
				yield break;
			}
			yield return new ColumnAndNewDataType(column, dataType);
		}

		/// <summary>
		/// Builds a new dictionary on every access. State, Status and Picklist fold into Integer,
		/// and Lookup, Customer, Owner, PrimaryKey and Uniqueidentifier fold into Guid.
		/// </summary>
		private static IDictionary<string, string> AttributeDataTypeMapping
			=> new Dictionary<string, string>
			{
				{ "Float", "Float" },
				{ "Double", "Double" },
				{ "Integer", "Integer" },
				{ "State", "Integer" },
				{ "Status", "Integer" },
				{ "Picklist", "Integer" },
				{ "Lookup", "Guid" },
				{ "Customer", "Guid" },
				{ "Owner", "Guid" },
				{ "PrimaryKey", "Guid" },
				{ "Uniqueidentifier", "Guid" },
			};

		/// <summary>
		/// Swallows every exception from parsing and returns null, which Upgrade treats as a reason
		/// to skip.
		/// </summary>
		private static JsonObject ParseMetadata(string metadata)
		{
			try
			{
				return metadata.ParseJsonObject();
			}
			catch (Exception)
			{
				return null;
			}
		}

		public bool CanUpgrade(string qualifiedClassName)
			=> qualifiedClassName == "ObmeDor.SerializationModel.SSourceTableSchema, ObmeDor.SerializationModel";

		public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new NotImplementedException();
	}
}
