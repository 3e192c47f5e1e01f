/*
 * Maps abstract table identifiers to concrete, schema-qualified names for SQL Server. Resolve
 * hands each identifier to a TableIdResolver visitor through Accept. The visitor's overload for
 * that identifier kind picks the schema and builds the table or view name. Preview temp names go
 * through a PreviewTempTableNameResolver with a short kind tag and the preview instance id. Data
 * supplier names go through a DataSupplierTableNameResolver. Suffixed staging names are truncated
 * so the suffix always survives. Both helper resolvers are bounded by the capabilities'
 * MaxTableNameLength, while the suffix helpers use the SQL Server constant instead.
 */
using System;
using System.Linq;
using Serilog;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer
{
	/// <summary>
	/// Default implementation of <see cref="IWarehouseSchemaInfo"/>.
	/// </summary>
	public class MsSqlServerWarehouseSchemaInfo : IWarehouseSchemaInfo
	{
		/// <summary>
		/// Supplies MaxTableNameLength to the name resolvers that are built on each Resolve call.
		/// </summary>
		private readonly IWarehouseCapabilities _warehouseCapabilities;

		public MsSqlServerWarehouseSchemaInfo(
			IWarehouseCapabilities warehouseCapabilities)
		{
			_warehouseCapabilities = warehouseCapabilities;
		}

		/// <summary>
		/// Shared instance built on MsSqlServerWarehouseCapabilities, for callers that do not
		/// inject their own capabilities.
		/// </summary>
		public static MsSqlServerWarehouseSchemaInfo Default { get; } = new MsSqlServerWarehouseSchemaInfo(
			new MsSqlServerWarehouseCapabilities()
		);

		/// <summary>
		/// Builds a fresh TableIdResolver on every call, so its two name resolvers are created for
		/// each lookup; the identifier's Accept picks the matching Visit overload.
		/// </summary>
		public NamedTableId Resolve(ITableId tableId)
		{
			return tableId.Accept(new TableIdResolver(_warehouseCapabilities));
		}

		public string HistorySchema => "History";

		public string StagingSchema => "Staging";

		public string WarehouseSchema => "Warehouse";

		public string SupportingSchema => "Supporting";

		public string PelvazoSchema => "Pelvazo";

		public string SnapshotsSchema => "Snapshots";

		public string PreviewSchema => "Preview";

		/// <summary>
		/// There is one Visit overload per identifier kind. Each writes its schema as a string
		/// literal rather than reading the schema properties above, and the Rest and Forecasts
		/// schemas have no matching property.
		/// </summary>
		private class TableIdResolver : ITableIdVisitor<NamedTableId>
		{
			private readonly DataSupplierTableNameResolver _dataSupplierTableNameResolver;
			private readonly PreviewTempTableNameResolver _previewTempTableNameResolver;

			public TableIdResolver(IWarehouseCapabilities warehouseCapabilities)
			{
				_dataSupplierTableNameResolver = new DataSupplierTableNameResolver(warehouseCapabilities.MaxTableNameLength);
				_previewTempTableNameResolver = new PreviewTempTableNameResolver(warehouseCapabilities.MaxTableNameLength);
			}

			/// <summary>
			/// Already concrete, so it is returned unchanged.
			/// </summary>
			public NamedTableId Visit(NamedTableId tableId)
			{
				return tableId;
			}

			public NamedTableId Visit(ForReportingTableId tableId)
			{
				return new NamedTableId("Warehouse", tableId.Table);
			}

			public NamedTableId Visit(SupportingTableId tableId)
			{
				return new NamedTableId("Supporting", tableId.Table);
			}

			public NamedTableId Visit(PelvazoTableId tableId)
			{
				return new NamedTableId("Pelvazo", tableId.Table);
			}

			public NamedTableId Visit(HistoryTableId tableId)
			{
				return new NamedTableId("History", tableId.PhysicalName);
			}

			public NamedTableId Visit(RestResultTableId tableId)
			{
				return new NamedTableId("Rest", tableId.PhysicalName);
			}

			/// <summary>
			/// Each preview kind passes its own two-letter tag (RR here; PT, LD, WH, HS, WQ and TR
			/// below) to the formatter, together with a base name and the preview instance id.
			/// </summary>
			public NamedTableId Visit(PreviewTempRestResultTableId tableId)
			{
				return new NamedTableId(
					"Preview",
					_previewTempTableNameResolver.FormatPreviewTempTableName(
						tableId.PhysicalName,
						"RR",
						tableId.PreviewInstanceId));
			}

			/// <summary>
			/// This id carries no physical name, so the fixed process timestamp table name from
			/// WarehouseIncrementalLoadSchema serves as the base.
			/// </summary>
			public NamedTableId Visit(PreviewTempProcessTimestampTableId tableId)
			{
				return new NamedTableId(
					"Preview",
					_previewTempTableNameResolver.FormatPreviewTempTableName(
						WarehouseIncrementalLoadSchema.ProcessTimestampTableName,
						"PT",
						tableId.PreviewInstanceId));
			}

			public NamedTableId Visit(RestResultTempTableId tableId)
			{
				return new NamedTableId("Staging", SuffixTableName(tableId.PhysicalName, "_RestTemp"));
			}

			public NamedTableId Visit(SourcePreviewTableId tableId)
			{
				return new NamedTableId("Preview", tableId.Table);
			}

			public NamedTableId Visit(DataSupplierSourcePreviewTableId tableId)
			{
				return new NamedTableId("Preview", _dataSupplierTableNameResolver.GetTableName(tableId));
			}

			public NamedTableId Visit(LoaderPreviewTableId tableId)
			{
				return new NamedTableId("Preview", _previewTempTableNameResolver.FormatPreviewTempTableName(tableId.RawTable, "LD", tableId.PreviewInstanceId));
			}

			public NamedTableId Visit(PreviewTempWarehouseTableId tableId)
			{
				return new NamedTableId("Preview", _previewTempTableNameResolver.FormatPreviewTempTableName(tableId.RawTable, "WH", tableId.PreviewInstanceId));
			}

			public NamedTableId Visit(PreviewTempHistoryTableId tableId)
			{
				return new NamedTableId("Preview", _previewTempTableNameResolver.FormatPreviewTempTableName(tableId.RawTable, "HS", tableId.PreviewInstanceId));
			}

			public NamedTableId Visit(WarehouseQueryLoaderPreviewTableId tableId)
			{
				return new NamedTableId("Preview", _previewTempTableNameResolver.FormatPreviewTempTableName(tableId.RawTable, "WQ", tableId.PreviewInstanceId));
			}

			public NamedTableId Visit(WarehouseCheckDuplicatesTempTableId tableId)
			{
				return new NamedTableId("Staging", SuffixTableName(tableId.PipelineName, "_WH_Dups"));
			}

			public NamedTableId Visit(SourceIncrementalLoadTempTable tableId)
			{
				// The base table is typed as a source materialized id; SuffixStagingTableName
				// throws for null or for any kind other than the two staging ids it handles.
				return new NamedTableId("Staging", SuffixStagingTableName(tableId.BaseTable, "_ST_IncLoad"));
			}

			public NamedTableId Visit(SourceDeletesTempTable tableId)
			{
				return new NamedTableId("Staging", SuffixStagingTableName(tableId.BaseTable, "_ST_IncDel"));
			}

			public NamedTableId Visit(WarehouseIncrementalLoadTempTable tableId)
			{
				return new NamedTableId("Staging", SuffixTableName(tableId.PipelineName, "_WH_IncLoad"));
			}

			public NamedTableId Visit(WarehouseIncrementalLoadKeysTable tableId)
			{
				return new NamedTableId("Staging", SuffixTableName(tableId.PipelineName, "_WH_IncKeys"));
			}

			public NamedTableId Visit(StepTransformPreviewViewId tableId)
			{
				// The base handed to the formatter is the pipeline name, an underscore and the
				// step identifier, so preview transform views follow the same naming as
				// StepTransformViewId but get the TR tag.
				return new NamedTableId(
					"Preview", 
					_previewTempTableNameResolver.FormatPreviewTempTableName(
						tableId.PipelineName + "_" + StepIdentifier(tableId.StepNumber, tableId.StepId, tableId.ViewSuffix, tableId.TransformNumber),
						"TR",
						tableId.PreviewInstanceId));
			}

			public NamedTableId Visit(StepTransformViewId tableId)
			{
				// Example: physical name Orders, step number 0, transform number 1 and suffix V
				// give Orders_S1_<short step id>_T2_V in the Staging schema.
				var viewName = tableId.PhysicalName + "_" + StepIdentifier(tableId.StepNumber, tableId.StepId, tableId.ViewSuffix, tableId.TransformNumber);

				return new NamedTableId("Staging", viewName);
			}

			public NamedTableId Visit(CompositeKeyTransformViewId tableId)
			{
				// Appends the fixed suffix straight to the physical name, without the truncation
				// that SuffixTableName applies.
				return new NamedTableId("Staging", tableId.PhysicalName + "_SC");
			}

			public NamedTableId Visit(HistoryRelationshipTransformViewId tableId)
			{
				return new NamedTableId("Staging", tableId.PhysicalName + "_HR");
			}

			public NamedTableId Visit(ChangeTrackingTableId tableId)
			{
				return new NamedTableId("Staging", tableId.PhysicalName + "_CT");
			}

			public NamedTableId Visit(ChangeTrackingViewId tableId)
			{
				return new NamedTableId("Staging", tableId.PhysicalName + "_CTC");
			}

			public NamedTableId Visit(ForecastingResultTableId tableId)
			{
				// Forecast results go to their own Forecasts schema, while their temp tables go to
				// Staging below.
				return new NamedTableId("Forecasts", tableId.PhysicalName);
			}

			public NamedTableId Visit(ForecastingResultTempTableId tableId)
			{
				return new NamedTableId("Staging", SuffixTableName(tableId.PhysicalName, "_ForecastingTemp"));
			}

			public NamedTableId Visit(DataSupplierStagingTableId tableId)
			{
				return new NamedTableId("Staging", _dataSupplierTableNameResolver.GetTableName(tableId));
			}

			public NamedTableId Visit(LoaderFinalStagingTableId tableId)
			{
				return new NamedTableId("Staging", tableId.Table); // The staging table retains its original name from pipeline creation time.  (if that changes, something to change here).
			}

			public NamedTableId Visit(DataSupplierLoaderFinalStagingTableId tableId)
			{
				return new NamedTableId("Staging", tableId.Table); // The staging table retains its original name from pipeline creation time.  (if that changes, something to change here).
			}

			private static string StepIdentifier(int stepNumber, Guid stepId, string viewSuffix, int transformNumber)
			{
				// Converts the zero-based step and transform numbers to one-based ones. Example:
				// step 0, transform 2 and suffix X give S1_<short id>_T3_X.
				return $"S{stepNumber + 1}_{stepId.FormatShort()}_T{transformNumber + 1}_{viewSuffix}";
			}

			/// <summary>
			/// Shortens the base name to leave room for the suffix, and the switch result is then
			/// concatenated with the suffix. For data supplier ids, the suffix length is passed to
			/// the data supplier resolver, which does the shortening. A null id or any other kind
			/// throws ArgumentOutOfRangeException before anything is appended.
			/// </summary>
			private string SuffixStagingTableName(ISourceMaterializedTableId? tableId, string suffix)
			{
				return tableId switch
				{
					DataSupplierStagingTableId dataSupplierStagingTableId =>
						_dataSupplierTableNameResolver.GetTableName(
							dataSupplierStagingTableId,
							suffix.Length), // This is stricter than needed because we have reserved extra space in pipeline names for the data supplier tables
					LoaderFinalStagingTableId loaderFinalStagingTableId => loaderFinalStagingTableId.Table.Truncate(MsSqlServerWarehouseCapabilities.SqlServerMaxTableNameLength - suffix.Length), // This is stricter than needed because we have reserved extra space in pipeline names for the staging tables
					_ => throw new ArgumentOutOfRangeException(nameof(tableId))
				} + suffix;
			}

			/// <summary>
			/// Example: with suffix _WH_Dups (8 characters), the pipeline name is cut to the SQL
			/// Server maximum minus 8, so name plus suffix stays within the maximum.
			/// </summary>
			private static string SuffixTableName(string pipelineName, string suffix)
			{
				return pipelineName.Truncate(MsSqlServerWarehouseCapabilities.SqlServerMaxTableNameLength - suffix.Length) + suffix; // We ensure that we have reserved enough space for our suffixes in our PipelineName type
			}
		}
	}
}
