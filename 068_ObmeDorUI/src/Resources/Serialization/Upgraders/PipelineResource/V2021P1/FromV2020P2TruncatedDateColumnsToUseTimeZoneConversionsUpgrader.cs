/*
 * Rewrites TruncatedDate SQL calculations on Date columns into time zone conversion calculations
 * when upgrading a whole SPipeline from V2020P2 to V2021P1. Upgrade first maps column id to
 * database name, using every step's InputSchema and the pipeline's Schema. It then picks the
 * source time zone parameter from the loader type. Finally it rewrites, in place, the calculations
 * in each step's first operation group whose Expression is just their parent column's bracketed
 * name.
 */
#nullable disable
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;
using Pelvazo.Text;
using static ObmeDor.Core.DomainModel.ModelParameterNames_NonLocal;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2021P1
{
	public class FromV2020P2TruncatedDateColumnsToUseTimeZoneConversionsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
	{
		public global::System.Version FromVersion => PipelineResourceVersion.V2020P2;

		public global::System.Version ToVersion => PipelineResourceVersion.V2021P1;

		public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
			var columnDatabaseNames =
				GetPipelineColumnMapping(json);

			var stepOperations =
				json.ValueAs<JsonObject>("Steps")
				.ValueAs<JsonArray>("$values")
				.Values<JsonObject>()
				.ToArray();

			bool useSourceTimeZone =
				PipelineHasSourceTimeZoneParameter(json);

			stepOperations.ForEach(
				step =>
				{
					// Only the first StepOperationGroup of each step is examined; when a step has
					// no groups, the null-conditional yields null and UpgradeStepOperations does
					// nothing.
					UpgradeStepOperations(
						step.ValueAs<JsonObject>("StepOperationGroups")
							.ValueAs<JsonArray>("$values")
							.Values<JsonObject>()
							.FirstOrDefault()?
							.ValueAs<JsonObject>("StepOperations")
							.ValueAs<JsonArray>("$values"),
						columnDatabaseNames,
						useSourceTimeZone);
				});
		}

		static bool PipelineHasSourceTimeZoneParameter(JsonObject pipeline)
		{
			var loaderType = pipeline.SafeValueAs<JsonObject>("Loader")?.ValueAs<string>("$type");
			// False when there is no Loader, when its $type is empty, and for the warehouse-query
			// and date-settings loaders; any other loader type makes the source time zone come
			// from the SourceTimeZone parameter.
			return !loaderType.IsNullOrEmpty() &&
				loaderType != "ObmeDor.SerializationModel.SFromWarehouseQueryLoader, ObmeDor.SerializationModel" &&
				loaderType != "ObmeDor.SerializationModel.SFromDateSettingsLoader, ObmeDor.SerializationModel";
		}

		static IDictionary<string, string> GetPipelineColumnMapping(JsonObject pipeline)
		{
			var schemas =
				pipeline.ValueAs<JsonObject>("Steps").ValueAs<JsonArray>("$values").Values<JsonObject>()
					.Select(s => s.ValueAs<JsonObject>("InputSchema"))
					.Concat(
						pipeline.ValueAs<JsonObject>("Schema").ToEnumerableOrEmpty());

			var accumulatedColumns = GetAccumulatedColumns(schemas);

			return
				accumulatedColumns.ToDictionary(GetColumnId, GetColumnName);
		}

		static IEnumerable<JsonObject> GetAccumulatedColumns(IEnumerable<JsonObject> schemas)
		{
			// The schemas are reversed, giving the pipeline Schema first and then the steps from
			// last to first, and are keyed by column id so that an id found in several schemas
			// gives one entry; the ToDictionary in GetPipelineColumnMapping would throw on a
			// repeated id.
			return
				schemas
					.Reverse()
					.SelectMany(s => s.ValueAs<JsonObject>("Columns").ValueAs<JsonArray>("$values").Values<JsonObject>())
					.ToDictionarySafe(GetColumnId)
					.Values;
		}

		static string GetColumnName(JsonObject column)
		{
			var name = column.ValueAs<JsonObject>("Name");
			// For example, a Name with Display OrderDate, Database ORDER_DT and
			// ShouldUseDisplayForDatabase true maps to OrderDate; with the flag false it maps to
			// ORDER_DT.
			return
				name.ValueAs<bool>("ShouldUseDisplayForDatabase") ?
					name.ValueAs<string>("Display") :
					name.ValueAs<string>("Database");
		}

		static string GetColumnId(JsonObject column)
		{
			return column.ValueAs<JsonObject>("Id").ValueAs<string>("Value");
		}

		static void UpgradeStepOperations(JsonArray stepOperations, IDictionary<string, string> columnDatabaseNames, bool useSourceTimeZone)
		{
			stepOperations?
				.Values<JsonObject>().ForEach(
					stepOperation =>
					{
						if (IsTruncatedDateColumn(stepOperation, columnDatabaseNames))
						{
							UpgradeTruncatedDateColumn(stepOperation, columnDatabaseNames, useSourceTimeZone);
						}
					});
		}

		static void UpgradeTruncatedDateColumn(JsonObject calculation, IDictionary<string, string> columnDatabaseNames, bool useSourceTimeZone)
		{
			var columnId =
				calculation
					.SafeValueAs<JsonObject>("ParentColumnId")
					?.ValueAs<string>("Value");

			if (columnId is not null && columnDatabaseNames.TryGetValue(columnId, out var databaseName))
			{
				// Expression and CalculationType belong to the SQL expression form, so they are
				// dropped before $type switches to the time zone conversion calculation.
				calculation.Remove("Expression");
				calculation.Remove("CalculationType");

				calculation["$type"] = "ObmeDor.SerializationModel.STimeZoneConversionCalculation, ObmeDor.SerializationModel";

				var columnReference = GetInputColumnReference(columnId, databaseName);

				calculation["InputColumn"] = columnReference;
				// With a source-time-zone loader, values convert from SourceTimeZone to TimeZone;
				// otherwise both ends use the TimeZone parameter.
				calculation["SourceTimeZoneId"] = GetCalculationTimeZoneParameter(
					useSourceTimeZone ?
						SourceTimeZone :
						ObmeDor.Core.DomainModel.ModelParameterNames_NonLocal.TimeZone);

				calculation["TargetTimeZoneId"] = GetCalculationTimeZoneParameter(ObmeDor.Core.DomainModel.ModelParameterNames_NonLocal.TimeZone);
			}
		}

		static JsonObject GetCalculationTimeZoneParameter(string parameterName)
		{
			return
				new JsonObject
				{
					["$type"] = "ObmeDor.SerializationModel.SCalculationTimeZoneSource, ObmeDor.SerializationModel",
					["Type"] = "Parameter",
					["Value"] = parameterName
				};
		}

		/// <summary>
		/// DatabaseName and Name both get the mapped name, which is the display name when
		/// GetColumnName chose it.
		/// </summary>
		static JsonObject GetInputColumnReference(string inputColumnId, string inputColumnDatabaseName)
		{
			return
				new JsonObject
				{
					["$type"] = "ObmeDor.SerializationModel.SColumnReference, ObmeDor.SerializationModel",
					["ColumnId"] =
						new JsonObject
						{
							["$type"] = "ObmeDor.SerializationModel.SColumnId, ObmeDor.SerializationModel",
							["Value"] = inputColumnId
						},
					["DatabaseName"] = inputColumnDatabaseName,
					["Name"] = inputColumnDatabaseName
				};
		}

		static bool IsTruncatedDateColumn(JsonObject column, IDictionary<string, string> columnDatabaseNames)
		{
			// All four tests must hold: an SSqlExpressionCalculation with CalculationType
			// TruncatedDate, PrimitiveType Date, and ParentColumnId c1 mapped to OrderDate is
			// rewritten when its Expression is [OrderDate], but kept when it is [OrderDate] + 1.
			return
				column["$type"].ToString() == "ObmeDor.SerializationModel.SSqlExpressionCalculation, ObmeDor.SerializationModel" &&
				column["CalculationType"].ToString() == "TruncatedDate" &&
				(column["DataType"] as JsonObject)?.ValueAs<string>("PrimitiveType") == "Date" &&
				IsExpressionParentColumnReference(column, columnDatabaseNames);
		}

		static bool IsExpressionParentColumnReference(JsonObject column, IDictionary<string, string> columnDatabaseNames)
		{
			return
				column.ContainsKey("ParentColumnId") &&
					columnDatabaseNames.ContainsKey(column.ValueAs<JsonObject>("ParentColumnId").ValueAs<string>("Value")) &&
					column["Expression"].ToString() == "[" + columnDatabaseNames[column.ValueAs<JsonObject>("ParentColumnId").ValueAs<string>("Value")] + "]";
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
